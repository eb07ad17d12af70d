/*
 * Base for menu layers: showLayer and hideLayer toggle the GameObject only when its active state
 * differs, then call the matching Finish hook that subclasses override. MainUIManager drives these
 * calls.
 */
using UnityEngine;

//界面基类
public abstract class UIBaseLayer : MonoBehaviour {

    public abstract void init();

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {

    }

    #region 当显示该界面时

    /**
     * 显示界面
     * */
    public virtual void showLayer()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // The hook runs even when the layer was already visible.
        showLayerFinish();
    }

    /**
     * 隐藏界面
     * */
    public virtual void hideLayer()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        hideLayerFinish();
    }

    /**
     * 显示某界面完成后调用此函数
     * */
    public virtual void showLayerFinish()
    {
    }

    public virtual void hideLayerFinish()
    {
    }

    #endregion
}
