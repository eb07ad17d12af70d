/*
 * Holds the game state that the UI layers and the countdown read and change. The last instance to
 * run Awake becomes the shared one, and instance is null before any Awake.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour {

    public enum GameState {
        WaitForStart = 0,
        Study,
        Playing,
        Pause,
        Finish,
        Crash,
        Fail,
        LevelUp,
    }

    /// <summary>
    /// Starts as WaitForStart, the enum's zero value, until GameUIManager.Start sets Study or
    /// Playing.
    /// </summary>
    private GameState m_GameState;
    public GameState gameState { get { return m_GameState; } set { m_GameState = value; } }

    private static GameStateManager _instance;
    public static GameStateManager instance {
        get { return _instance; }
    }

    void Awake () {
        _instance = this;
    }
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public bool isPlaying() {
        if (m_GameState == GameState.Playing) return true;
        return false;
    }
}
