/*
 * Singleton for the demo scene's pause and finish overlays, gated by GameStateManager. Both
 * overlays start hidden, the scene starts in Playing at 0.7 time scale, and each overlay opens
 * only from Playing, which moves the state to Pause or Finish.
 */
using UnityEngine;

public class DemoUIManager : MonoBehaviour
{
	private static DemoUIManager _instance;
	public UIPauseLayer			m_PauseLayer;
	public UIFinishLayer		m_FinishLayer;

	public static DemoUIManager instance
	{
		get {
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
		m_PauseLayer.gameObject.SetActive(false);
        m_FinishLayer.gameObject.SetActive(false);
    }

    void Start()
    {
        Time.timeScale = 0.7f;
        GameStateManager.instance.gameState = GameStateManager.GameState.Playing;
    }

	public void OnPause ()
	{
		// Only Playing may pause, so a second tap while paused or finished does nothing.
		if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing)
		{
			return;
		}

		GameStateManager.instance.gameState = GameStateManager.GameState.Pause;
		m_PauseLayer.showLayer();
	}

	public void OnFinish ()
	{
		// This guard means repeated finish calls from ParkingDemoObject open the finish layer only
		// once.
		if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing)
		{
			return;
		}

		UIDemoLayer.instance.m_DemoVoiceController.m_RandomEyes2D.gameObject.SetActive(false);
		UIDemoLayer.instance.m_UIDemoLayerMessage.gameObject.SetActive(false);
		GameStateManager.instance.gameState = GameStateManager.GameState.Finish;
		m_FinishLayer.showLayer();
	}
}
