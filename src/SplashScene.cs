using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScene : MonoBehaviour
{
    void Start()
    {
        // Seeds the knowledge cache from the bundled copy (only when no cache exists yet), then
        // opens the menu.
        KnowledgeFile.CopyKnowledge();
        SceneManager.LoadScene(SceneName.nMain);
    }
}
