/*
 * Play-screen layer holding the pause button, the crash image that GameUIManager.OnCrash animates,
 * and the countdown. Awake publishes it through instance and hides the crash image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameLayer : MonoBehaviour {
    public static UIGameLayer _instance;
    public static UIGameLayer instance {
        get {
            return _instance;
        }
    }

    public Button m_ButtonPause;
    public Image m_ImageCrash;
    public UIGameCountDown m_CountDown;

    void Awake() {
        _instance = this;

        try {
            m_ButtonPause.onClick.AddListener(onClickPause);

            m_ImageCrash.gameObject.SetActive(false);
        } catch (System.Exception e) {
            Debug.LogError("e = " + e);
        }
    }

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Forwarding to OnPause means a click outside Playing does nothing.
    /// </summary>
    public void onClickPause() {
        GameUIManager.instance.OnPause();
    }
}
