/*
 * Screen overlay for the demo scene: it wires its buttons to DemoManager and the scene loader,
 * shows each step's message and voice, and runs the 2D step navigation. When the step buttons are
 * first updated, a three-tick countdown starts and presses Next by itself unless the buttons are
 * disabled first. Update turns the wheel image toward the angle from SetWheelAngle in 20 degree
 * steps per frame.
 */
using UnityEngine;
// For using the Unity UI
using UnityEngine.UI;

public class UIDemoLayer : MonoBehaviour
{
	public DemoVoiceController		m_DemoVoiceController;
    public Button					m_ButtonPause;

    public Button                   m_ButtonStart3D;
    public Button					m_ButtonStartTest;
    public UIDemoLayerMessage		m_UIDemoLayerMessage;

    public Button                   m_Button2DStepPre;
    public Button                   m_Button2DStepNext;
    public Text                     m_Text2DNextCountDown;
	public Image					m_ImageWheel;
	public Text						m_TextWheel;

    private int CountDown = 3;

	public static UIDemoLayer 		_instance;
	public static UIDemoLayer instance
	{
		get
		{
			return _instance;
		}
	}


	void Awake ()
	{
		_instance = this;
		try
		{
			// A missing button reference is logged and the listeners after it are skipped; the
			// wheel text is still hidden afterwards.
			m_ButtonPause.onClick.AddListener (onClickPause);
            m_ButtonStart3D.onClick.AddListener(onClickStart3D);
            m_ButtonStartTest.onClick.AddListener(onClickStartTest);
            m_Button2DStepPre.onClick.AddListener(onClick2DPre);
            m_Button2DStepNext.onClick.AddListener(onClick2DNext);
		}
		catch (System.Exception e)
		{
			Debug.LogError ("e = " + e);
		}

		m_TextWheel.gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start()
    {
    }

	public void onClickPause ()
	{
		DemoUIManager.instance.OnPause ();
    }

    public void onClickStart3D()
    {
        DemoManager.instance.OnStart3D();
        // Turns on vehicle audio for the 3D run and stops any step voice, which also keeps its end
        // from counting as a step callback.
        Player.Instance().m_VehicleAudio.enabled = true;
        m_DemoVoiceController.StopVoice();
    }

    public void onClickStartTest()
    {
        GameConfig.nGameMode = GameMode.PlayInDemo;
        GameTools.LoadLevel(SceneName.DemoTestName((uint)GameConfig.nTeachIndex), MainUIManager.UIState.Cover);
    }

    public void onClick2DPre()
    {
        DemoManager.instance.OnPreStep ();
    }

    public void onClick2DNext()
    {
        DemoManager.instance.OnNextStep ();
        // Disabling both buttons also stops the countdown, so only one Next request is made per
        // step.
        instance.set2DStepButtonsEnable (false);
    }

	public void showStep (int step)
	{
		m_UIDemoLayerMessage.showMessage (step);
		m_DemoVoiceController.m_RandomEyes2D.gameObject.SetActive(true);
		// The message key and the voice clip both use the lesson index and step, so text and audio
		// stay matched.
		m_DemoVoiceController.PlayVoice (GameConfig.nTeachIndex, step);
	}

	public void hideStepMessage ()
	{
		m_UIDemoLayerMessage.gameObject.SetActive(false);
		m_DemoVoiceController.m_RandomEyes2D.gameObject.SetActive(false);
	}

	public void set2DStepButtonsEnable (bool b)
	{
		m_Button2DStepPre.interactable = b;
		m_Button2DStepNext.interactable = b;
		if (!b)
		{
			Stop2DNextCountDown ();
		}
	}

	public void hide2DStepButtons ()
	{
        m_Button2DStepPre.gameObject.SetActive (false);
        m_Button2DStepNext.gameObject.SetActive (false);
	}

	public void update2DStepButtons (int stepIndex, int count, bool first)
	{
		m_Button2DStepPre.interactable = true;
		m_Button2DStepNext.interactable = true;
		// A stepIndex at or beyond count disables Next, and 0 or below disables Previous; with
		// count 5, index 0 allows only Next and index 5 only Previous.
		if (stepIndex > count - 1)
		{
			m_Button2DStepNext.interactable = false;
		}
		if (stepIndex <= 0)
		{
			m_Button2DStepPre.interactable = false;
        }

        if (first)
        {
            Start2DNextCountDown();
        }
    }

    public void OnStart2D()
    {
        m_Button2DStepPre.gameObject.SetActive(true);
        m_Button2DStepNext.gameObject.SetActive(true);
        m_ImageWheel.gameObject.SetActive(false);
        m_TextWheel.gameObject.SetActive(false);
    }

    public void OnStart3D()
    {
        m_Button2DStepPre.gameObject.SetActive(false);
        m_Button2DStepNext.gameObject.SetActive(false);
        m_ButtonStartTest.gameObject.SetActive(true);
        m_ImageWheel.gameObject.SetActive(true);
    }

    private void Start2DNextCountDown()
    {
        CountDown = 3;
        // Cancelling first keeps restarts from stacking repeated calls.
        CancelInvoke("updateCountDown");
        InvokeRepeating("updateCountDown", 1.0f, 1.0f);
        m_Text2DNextCountDown.text = CountDown.ToString();
        m_Text2DNextCountDown.gameObject.SetActive(true);
    }

    private void Stop2DNextCountDown ()
    {
        CancelInvoke("updateCountDown");
        m_Text2DNextCountDown.gameObject.SetActive(false);
    }

    void updateCountDown ()
    {
        CountDown--;
        m_Text2DNextCountDown.text = CountDown.ToString();
        // The ticks show 3, 2, 1, 0; at 0 the countdown stops and Next is pressed.
        if (CountDown == 0)
        {
            Stop2DNextCountDown();
            onClick2DNext();
        }
    }

	private int				curAngle;
	private int				targetAngle;
    private int				m_Speed = 20;
    // Update is called once per frame
    void Update()
	{
		if (curAngle == targetAngle)
		{
			return;
		}

		// The image snaps once it is within one step of the target, so turning from 0 to 270 takes
		// 14 frames.
		if (Mathf.Abs (curAngle - targetAngle) <= m_Speed)
		{
			curAngle = targetAngle;
		}
		else if (curAngle > targetAngle)
		{
			curAngle -= m_Speed;
		}
		else
		{
			curAngle += m_Speed;
		}

		// Resetting and then rotating by minus curAngle about z turns positive angles clockwise on
		// screen.
		m_ImageWheel.transform.rotation = Quaternion.identity;
		m_ImageWheel.transform.Rotate (new Vector3 (0.0f, 0.0f, -curAngle));
    }

	public void SetWheelAngle (float angle)
	{
		// Values beyond ±0.8 become full lock and the rest scale linearly, so 0.5 maps to 270
		// degrees and 0.9 to 540.
		if (angle > 0.8f)
		{
			angle = 1;
		}
		else if (angle < -0.8f)
		{
			angle = -1;
		}
		targetAngle = (int)(540 * angle);
		if (targetAngle != curAngle)
		{
			// When the target changes, the label grows from zero to full size over 0.2 s.
			TweenScale tween = TweenScale.Begin (m_TextWheel.gameObject, 0.2f, Vector3.one);
			tween.from = new Vector3(0, 0, 1);
		}

        string key = null;
        // Beyond ±0.6 the label is a localized left or right text, within ±0.1 a middle text, and
        // otherwise the degrees, so 0.5 shows "270°".
        if (angle < -0.6f)
        {
            key = "WheelLeft";
        }
        else if (angle > 0.6f)
        {
            key = "WheelRight";
        }
        else if (angle < 0.1f && angle > -0.1f)
        {
            key = "WheelMiddle";
        }
        else
        {
            key = null;
        }

        if (string.IsNullOrEmpty(key))
        {
            m_TextWheel.text = targetAngle + "°";
        }
        else
        {
            m_TextWheel.text = Localization.Get(key);
        }
        m_TextWheel.gameObject.SetActive(true);
	}

    public void destroyDemo ()
    {
    }

    public void createGame ()
    {
    }
}
