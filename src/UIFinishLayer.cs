/*
 * End-of-demo panel. showLayer fills in a localized message, hides the buttons, freezes the game
 * with time scale 0 and scales the background open; callback_Finish1, named to the tween as its
 * finish call, reveals the buttons. The buttons return to the main-menu list for the current mode,
 * reload the scene or start the lesson's test.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFinishLayer : MonoBehaviour
{
	public Button			m_ButtonMainMenu;
	public Button			m_ButtonRestart;
    public Button           m_ButtonStartTest;
    public Text				m_TextMessage;
	public Transform		winBG;
    private const float		TIME = 0.2f;
	
	void Awake ()
	{
		try
		{
			m_ButtonMainMenu.onClick.AddListener (onClickMainMenu);
			m_ButtonRestart.onClick.AddListener (onClickRestart);
            m_ButtonStartTest.onClick.AddListener(onClickStartTest);
		}
		catch (System.Exception e)
		{
			Debug.LogError ("e = " + e);
		}
    }

	void onClickMainMenu ()
	{
		// Normal, Demo and PlayInDemo return to the typical list and Play to the prove list; any
		// other mode leaves the click unanswered.
		if (GameConfig.nGameMode == GameMode.Normal || GameConfig.nGameMode == GameMode.Demo || GameConfig.nGameMode == GameMode.PlayInDemo)
		{
			GameTools.LoadLevel(SceneName.nMain, MainUIManager.UIState.Mode_TypicalList);
		}
		else if (GameConfig.nGameMode == GameMode.Play)
		{
			GameTools.LoadLevel(SceneName.nMain, MainUIManager.UIState.Mode_ProveList);
		}
    }

	void onClickRestart ()
	{
		GameTools.ReLoadLevel ();
    }

    public void onClickStartTest()
    {
        GameConfig.nGameMode = GameMode.PlayInDemo;
        GameTools.LoadLevel(SceneName.DemoTestName((uint)GameConfig.nTeachIndex), MainUIManager.UIState.Cover);
    }

    public void showLayer ()
	{
		Player.Instance().PauseSound();

		string carExamName = Localization.Get("TypicalButton" + GameConfig.nTeachIndex);
		string message = Localization.Get("DemoFinish");
		// The localized lesson name replaces the "xxx" placeholder in the DemoFinish text.
		message = message.Replace("xxx", carExamName);        
		m_TextMessage.text = message;
		m_ButtonMainMenu.gameObject.SetActive(false);
		m_ButtonRestart.gameObject.SetActive(false);
		m_ButtonStartTest.gameObject.SetActive(false);
		// The background starts at zero width and widens to full over TIME, with the buttons
		// hidden until the tween ends.
		winBG.localScale = new Vector3(0, 1, 1);
		TweenScale tween = TweenScale.Begin(winBG.gameObject, TIME, new Vector3 (1f, 1f, 1));
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "callback_Finish1";
		Time.timeScale = 0f;

		gameObject.SetActive (true);
    }

	public void hideLayer ()
	{
	}

    private void callback_Finish1 ()
    {
        m_ButtonMainMenu.gameObject.SetActive(true);
        m_ButtonRestart.gameObject.SetActive(true);
        m_ButtonStartTest.gameObject.SetActive(true);
    }
}
