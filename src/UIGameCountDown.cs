/*
 * Counts down the level's time limit once per second while the game is Playing. It plays a tick
 * sound over the last seconds, flashes the number below 10 and reports time-up to GameUIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameCountDown : MonoBehaviour {

    public Text m_TextTime;

    private int m_iTime;
    private int m_iTimeFull;
    private int m_iTimeTotal;
    private int m_iCount;
    private float m_fSpeedG;
    private float m_fSpeedB;

    private int[] _leveltimes;

	// Use this for initialization
	void Start () {
        // All twelve levels get 60 seconds; a GameConfig.nLevel outside 0 to 11 throws here.
        _leveltimes = new int[] { 60, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60 };
        m_iTimeFull = _leveltimes[GameConfig.nLevel];

        m_iTime     = m_iTimeFull;
        m_iTimeTotal = m_iTimeFull;
        m_TextTime.text = "" + m_iTime;
        m_fSpeedG        = 0.1f;
        m_fSpeedB = m_fSpeedG;

        InvokeRepeating("updateTime", 1, 1);
    }
	
	// Update is called once per frame
	void Update () {
        // Flashing starts once the count is below 10, one tick after the countdown sound starts at
        // 10.
        if (m_iTime < 10 && GameStateManager.instance.isPlaying()) {
            updateTimeColor();
        } else {
            m_TextTime.color = Color.white;
        }
    }

    public void updateTime() {
        // Ticks are dropped outside Playing, so pause, the tutorial, a crash or a level-up use up
        // no time.
        if (!GameStateManager.instance.isPlaying())  {
            return;
        }

        m_iTime--;
        m_TextTime.text = "" + m_iTime;

        // From 60, the sound first plays on the 50th tick (showing 10) and time-up fires on the
        // 60th; OnTimeUp sets Fail, so later ticks return at the check above.
        if (m_iTime <= 0) {
            m_iTime = 0;
            m_TextTime.text = "" + m_iTime;
            GameUIManager.instance.OnTimeUp();
            m_TextTime.color = Color.white;
        } else if (m_iTime <= 10) {
            SoundControl.instance.PlaySound(SoundEnum.CountDown);
        }
    }

    public void updateTimeColor() {
        m_iCount++;

        float g = m_TextTime.color.g;
        float b = m_TextTime.color.b;

        // m_iCount/10 changes parity every ten frames: counts 1 to 9 darken, 10 to 19 brighten, 20
        // to 29 darken again. Green and blue move 0.1 per frame and are clamped to 0..1, leaving
        // only the red channel when both reach 0; the three-value Color constructor sets alpha to
        // 1.
        if (m_iCount/10%2 == 0) {
            g -= m_fSpeedG;
            b -= m_fSpeedB;
            if (b <= 0)  {  b = 0;   }
            if (g <= 0)   { g = 0;    }
            m_TextTime.color = new Color(m_TextTime.color.r, g, b);
        } else {
            g += m_fSpeedG;
            b += m_fSpeedB;
            if (b >= 1)  { b = 1; }
            if (g >= 1)  { g = 1; }
            m_TextTime.color = new Color(m_TextTime.color.r, g, b);
        }
    }
}
