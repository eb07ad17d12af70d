/*
 * Shows an animated row of dots while it loads LoadingScene.curScene, which callers set before
 * this scene opens. After two seconds, game and demo scenes load additively in two steps, first
 * the shared level base scene and then the level itself; any other scene loads on its own. Update
 * polls the current AsyncOperation to move from one step to the next and finally unloads the
 * loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    public static string curScene;
    private AsyncOperation m_Async;
    public Text m_Text;
    private int index;

    private bool isMulti;

    void Awake()
    {
        // curScene must be set and non-null here, since Contains is called on it.
        if (curScene.Contains(SceneName.nGame) || curScene.Contains(SceneName.nDemo)) {
            isMulti = true;
        } else {
            isMulti = false;
        }
    }

    void Start()
    {
        // The dot animation starts after 0.1 s and repeats every 0.1 s; loading begins after 2 s.
        InvokeRepeating("UpdateText", 0.1f, 0.1f);

        Invoke("StartLoad", 2);
    }

    private void StartLoad()
    {
        m_Async = null;
        if (isMulti) {
            StartCoroutine(loadMulti_Base());
        } else {
            StartCoroutine(loadScene());
        }
    }

    void Update()
    {
        // There is nothing to poll in the first two seconds, before StartLoad runs.
        if (m_Async == null)
        {
            return;
        }

        if (isMulti) {
            if (!m_Async.isDone) {
                Debug.Log("%: " + m_Async.progress * 100);
            } else {
                isMulti = false;//处理基础场景已加载完毕，再加载关卡节点
                // The base scene becomes active before the level is added. loadMulti_Level
                // replaces m_Async right away, so later frames poll the level load in the
                // single-scene branch.
                Scene _scene = SceneManager.GetSceneByName(SceneName.nLevelBase);
                SceneManager.SetActiveScene(_scene);
                StartCoroutine(loadMulti_Level());
            }
        } else {
            if (!m_Async.isDone) {
                Debug.Log("%: " + m_Async.progress * 100);
            } else {
                SceneManager.UnloadScene(SceneName.nLoading);
            }
        }
    }

    //单一场景
    IEnumerator loadScene()
    {
        m_Async = SceneManager.LoadSceneAsync(LoadingScene.curScene);
        yield return m_Async;
    }

    //多场景加载-基类
    IEnumerator loadMulti_Base() {
        m_Async = SceneManager.LoadSceneAsync(SceneName.nLevelBase, LoadSceneMode.Additive);
        yield return m_Async;
    }

    IEnumerator loadMulti_Level() {
        m_Async = SceneManager.LoadSceneAsync(LoadingScene.curScene, LoadSceneMode.Additive);
        yield return m_Async;
    }

    /// <summary>
    /// index runs from 0 to 5, so the text cycles from one to six dots: index 0 gives ".", index 5
    /// gives "......", and then index wraps to 0.
    /// </summary>
    void UpdateText()
    {
        m_Text.text = ".";
        for (int i = 0; i < index; i++)
        {
            m_Text.text += ".";
        }
        index++;
        if (index > 5)
        {
            index = 0;
        }
    }
}
