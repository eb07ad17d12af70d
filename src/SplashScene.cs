using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScene : MonoBehaviour
{
    void Start()
    {
        // Seeds the knowledge cache from the bundled copy (only when no cache exists yet), then
        // opens the menu.
        KnowledgeFile.CopyKnowledge();
        // The kept language choice sets GameConfig.nLanguage as the options' dropdown does.
        string language = Localization.language;
        GameConfig.nLanguage = language == "CN" ? Language.Chinese : language == "JP" ? Language.Japanese : language == "KR" ? Language.Korean : Language.English;
        SceneManager.LoadScene(SceneName.nMain);
    }
}
