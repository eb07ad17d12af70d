/*
 * Plays looping driving demos on a UI car, one per teach index from 0 to 9, with indices 0–5 and
 * 6–9 forming two separate groups for the Previous and Next buttons. init resets the car, hints,
 * text and per-demo starting speed and turn, and plays the voice-over. FixedUpdate then runs the
 * current demo's step machine, which watches the car's position and heading and changes its speed
 * and turn. Crash images pop in through TweenScale, whose by-name callbacks restart the car or the
 * whole demo. A demo restarts by setting m_bReplay and calling init, which skips the voice-over.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeachLayer : MonoBehaviour {

	public TeachVoiceController m_TeachVoiceController;
	public UILocalize m_LocalizeMessage;
	private const string STR_TEACH = "Teach";
    public Button m_ButtonReturn;
    public Button m_ButtonPre;
    public Button m_ButtonNext;
	public UICarController m_CarController;
	/// <summary>
	/// Start position for each demo, indexed by GameConfig.nTeachIndex; init and the crash
	/// callbacks read it, so it needs one entry per demo index.
	/// </summary>
	public Vector2[] m_Positions;

	/// <summary>
	/// One UI root per demo, indexed by GameConfig.nTeachIndex; init hides all of them and shows
	/// the current one.
	/// </summary>
	public GameObject[] m_DemoUI;

	public UITeachCarShadows m_CarShadows;
	/// <summary>
	/// Current step in the running demo's step machine; init sets it to 0.
	/// </summary>
	public int m_StepIndex;
	/// <summary>
	/// Base speed of the car; a negative value drives it in reverse, and demo 3 uses SPEED - 0.01.
	/// </summary>
	private const float SPEED = 0.02f;

	// Demo 1
	public Image m_ImageOrbit_BL;
	public Image m_ImageOrbit_FL;
	public float m_TurnSpeed = 2f;
	// Demo 3
	public Image m_ImageCrash3;

	// Demo 6
	public Image m_CircularWheelBL;
	/// <summary>
	/// Green channel, from 0 to 255, of the blinking marker in demos 6 and 8; it moves by
	/// m_ColorGChangeSpeed each fixed step, and m_TwinkleCount counts its peaks.
	/// </summary>
	public int m_ColorGValue;
	public int m_ColorGChangeSpeed;
	public int m_TwinkleCount;
	// Demo 7
	public Image m_ImageCrash7;

	// Demo 8

	public Image m_ImageCrash8;
	public Image m_CircularBodyFR;
	public Image m_ImageCrash9;

	/// <summary>
	/// Bounds of the current demo group, set by init: 0–5 below index 6, otherwise 6–9.
	/// </summary>
	private int MODE_MAX;
	private int MODE_MIN;

	/// <summary>
	/// Set just before init when a demo restarts itself, so that init skips the voice-over; init
	/// clears it again.
	/// </summary>
	private bool m_bReplay;
	/// <summary>
	/// Demo 1 only: armed once the car's x drops below 50, so that the heading check for a finished
	/// lap starts only after the car has left its start.
	/// </summary>
	private bool m_ChangeDirection;

    void Awake () {
		// An unassigned button throws here; the error is logged, and any listeners after it are
		// not added.
		try {
			this.m_ButtonReturn.onClick.AddListener (this.onClickReturn);
            this.m_ButtonPre.onClick.AddListener(this.onClickPre);
            this.m_ButtonNext.onClick.AddListener(this.onClickNext);
		} catch (System.Exception e) {
			Debug.LogError ("e = " + e);
		}
	}

    // Use this for initialization
    void Start () {
        init();
    }

    void FixedUpdate()
    {
        // FixedUpdate runs on scaled time, so while demo 2 sets timeScale to 0.4 these steps also
        // run less often in real time; indices outside 0–9 do nothing.
        switch (GameConfig.nTeachIndex)
        {
            case 0:
                this.Teach0Update();
                break;
            case 1:
				// SpeedMeter
                this.Teach1Update();
                break;
            case 2:
				// Cross Shadow
                this.Teach2Update();
                break;
            case 3:
				// White Answer
                this.Teach3Update();
                break;
            case 4:
				// Cut Turn
				this.Teach4Update();
                break;
            case 5:
				// Cut Turn with Answer
				this.Teach5Update();
                break;
            case 6:
                // Turn Info Wheel
                this.Teach6Update();
                break;
            case 7:
                // Turn Info Outside
                this.Teach7Update();
                break;
            case 8:
                // Turn Info Inside
                this.Teach8Update();
                break;
            case 9:
                // Turn Info Outside Answer
                this.Teach9Update();
                break;
        }
    }

    public void onClickReturn()
    {
        // Demo 2 may have left the game in slow motion, so normal time is restored before leaving.
        Time.timeScale = 1f;
        
        GameTools.LoadLevel(SceneName.nMain , MainUIManager.UIState.Cover);
        m_CarShadows.hideCars ();
		m_TeachVoiceController.StopVoice ();
    }

    public void onClickPre()
    {
        GameConfig.nTeachIndex--;
        // The clamp keeps the index inside its group: from 6, with MODE_MIN 6, the index goes to 5
        // and is set back to 6, so init keeps the 6–9 group.
        if (GameConfig.nTeachIndex <= this.MODE_MIN)
        {
            GameConfig.nTeachIndex = this.MODE_MIN;
        }
        this.init();
    }

    public void onClickNext()
    {
        GameConfig.nTeachIndex++;
        if (GameConfig.nTeachIndex >= this.MODE_MAX)
        {
            GameConfig.nTeachIndex = this.MODE_MAX;
        }
        this.init();
    }

    void updateButtons()
    {
        // Disables a button at its group's end, so the clamps in onClickPre and onClickNext are
        // mostly a second guard.
        if (GameConfig.nTeachIndex == this.MODE_MAX)
        {
            m_ButtonNext.interactable = false;
        }
        else
        {
            m_ButtonNext.interactable = true;
        }

        if (GameConfig.nTeachIndex == this.MODE_MIN)
        {
            m_ButtonPre.interactable = false;
        }
        else
        {
            m_ButtonPre.interactable = true;
        }
    }

	public void Teach0Update()
	{
		// Sweeps the front wheels back and forth: with m_TurnSpeed 1 from init, turn climbs 0, 1 …
		// 35, then the sign flips and it falls to -35 and climbs again.
		m_CarController.turn += m_TurnSpeed;
		if (m_CarController.turn >= 35f)
		{
			m_TurnSpeed = -m_TurnSpeed;
		}
		else if (m_CarController.turn <= -35f)
		{
			m_TurnSpeed = -m_TurnSpeed;
		}
	}

	public void Teach1Update()
	{
		// Fills both orbit arcs with the share of a full circle driven so far: forward at heading
		// 90 gives 0.25, and reverse uses 360 - z because the heading falls from 360, so 270 also
		// gives 0.25.
		if (m_CarController.speed > 0)
		{
			m_ImageOrbit_BL.fillAmount = m_ImageOrbit_FL.fillAmount =  m_CarController.transform.localEulerAngles.z / 360;
		}
		else
		{
			m_ImageOrbit_BL.fillAmount = m_ImageOrbit_FL.fillAmount =  (360f - m_CarController.transform.localEulerAngles.z ) / 360;
		}

		if (!m_ChangeDirection)
		{
			if (m_CarController.transform.localPosition.x < 50)
			{
				m_ChangeDirection = true;	
			}
		}
		else
		{
			// A heading within 2° of zero ends the lap; init replays the demo, which resets speed
			// to SPEED, so the speed saved before init is negated to drive the next lap the other
			// way.
			if (m_CarController.transform.localEulerAngles.z > 358 || m_CarController.transform.localEulerAngles.z < 2)
			{
				m_ChangeDirection = false;

				float tempSpeed = m_CarController.speed;

				m_bReplay = true;
				this.init();

				m_CarController.speed = -tempSpeed;
				// Resets the arcs' fill, mirror and start angles for the new direction, positive
				// speed using the flipped Y scale.
				if (m_CarController.speed > 0)
				{
					m_ImageOrbit_BL.fillAmount = 0;
					m_ImageOrbit_FL.fillAmount = 0;
					m_ImageOrbit_BL.transform.localScale = new Vector3 (1,-1,1);
					m_ImageOrbit_BL.transform.localRotation = Quaternion.identity;
					m_ImageOrbit_BL.transform.Rotate(0,0,-15);
					m_ImageOrbit_BL.transform.localScale = new Vector3 (1,-1,1);

					m_ImageOrbit_FL.transform.localRotation = Quaternion.identity;
					m_ImageOrbit_FL.transform.Rotate(0,0,47);
				}
				else
				{
					m_ImageOrbit_BL.fillAmount = 0;
					m_ImageOrbit_FL.fillAmount = 0;
					m_ImageOrbit_BL.transform.localScale = new Vector3 (1,1,1);
					m_ImageOrbit_BL.transform.localRotation = Quaternion.identity;
					m_ImageOrbit_BL.transform.Rotate(0,0,-15);
					m_ImageOrbit_FL.transform.localScale = new Vector3 (1,1,1);

					m_ImageOrbit_FL.transform.localRotation = Quaternion.identity;
					m_ImageOrbit_FL.transform.Rotate(0,0,47);
				}
			}
		}

	}

	public void Teach2Update()
	{
		
		float eulerAngleZ = m_CarController.transform.localEulerAngles.z;
		// While the heading is in one of three bands, 90–65, 65–40 and 40–15 degrees, the matching
		// shadow car is shown in slow motion; for example, a heading of 50 shows shadow 1. Any
		// other heading hides them and restores normal time.
		if (eulerAngleZ <= 90f && eulerAngleZ > 65f )
		{
			m_CarShadows.showCar (0, m_CarController);
			Time.timeScale = 0.4f;
		}
		else if (eulerAngleZ <= 65f && eulerAngleZ > 40f) 
		{
			m_CarShadows.showCar (1, m_CarController);
			Time.timeScale = 0.4f;
		} 
		else if (eulerAngleZ <= 40f && eulerAngleZ > 15f) 
		{
			m_CarShadows.showCar (2, m_CarController);
			Time.timeScale = 0.4f;
		} 
		else 
		{
			m_CarShadows.hideCars ();
			Time.timeScale = 1f;
		}

	}

    public void Teach3Update()
    {
        float eulerAngleZ = m_CarController.transform.localEulerAngles.z;
        // Past 47° the car stops and the crash image pops in; the TweenScale component is the
        // guard, so the pop starts once and does not restart on every fixed step until the
        // callback removes it.
        if (eulerAngleZ > 47f)
        {
            m_CarController.speed = 0f;

            if (!this.m_ImageCrash3.GetComponent<TweenScale>())
            {
                this.m_ImageCrash3.gameObject.SetActive(true);
                this.m_ImageCrash3.transform.localScale = new Vector3(0, 0, 1);
                // NGUI's TweenScale calls the callWhenFinished method by name on eventReceiver,
                // so the callback names must match these strings.
                TweenScale tween = TweenScale.Begin(m_ImageCrash3.gameObject, 0.2F, Vector3.one);
                tween.eventReceiver = gameObject;
                tween.callWhenFinished = "callback_ScaleFinishOf3";
            }
        }

    }

    public void callback_ScaleFinishOf3()
    {
        // Removing the tween lets the next crash start again; the car goes back to its start at
        // init's demo-3 speed, and turn is still 35 from init, so the same curve repeats.
        TweenScale com = this.m_ImageCrash3.GetComponent<TweenScale>();
        if (com)
        {
            Destroy(com);
        }

        m_CarController.transform.localRotation = Quaternion.identity;
        m_CarController.transform.localPosition = m_Positions[GameConfig.nTeachIndex];
        m_CarController.speed = SPEED - 0.01f;

		this.m_CarShadows.hideCars ();
        this.m_ImageCrash3.gameObject.SetActive(false);
    }

    public void Teach4Update()
    {
        float eulerAngleZ = m_CarController.transform.localEulerAngles.z;
        // The car starts facing 180° with turn -35, and once its heading passes 270 it drives
        // straight.
        if (eulerAngleZ > 270f)
        {
            m_CarController.turn = 0f;
        }

        // Past x = -150, the car is put back in the same state init gives demo 4, without
        // replaying the voice-over or resetting the UI.
        if (m_CarController.transform.localPosition.x < -150)
        {
            m_CarController.transform.localRotation = Quaternion.identity;
            m_CarController.transform.localPosition = m_Positions[GameConfig.nTeachIndex];
            m_CarController.transform.Rotate(0, 0, 180);

            m_CarController.speed = -SPEED;
            m_CarController.turn = -35f;
        }

    }

    public void Teach5Update()
    {
		float eulerAngleZ = m_CarController.transform.localEulerAngles.z;
        // A scripted S-curve in reverse: steer -35 after y -150, straighten after y 24, steer 35
        // after y 72, snap to exactly 180° once the heading reaches it, then replay past y 400.
        switch (m_StepIndex)
        {
            case 0:
                if (m_CarController.transform.localPosition.y > -150)
                {
                    m_CarController.turn = -35f;
                    ++m_StepIndex;
                }
                break;
            case 1:
                if (m_CarController.transform.localPosition.y > 24)
                {
                    m_CarController.turn = 0;
                    ++m_StepIndex;
                }
                break;
            case 2:
                if (m_CarController.transform.localPosition.y > 72)
                {
                    m_CarController.turn = 35;
                    ++m_StepIndex;
                }
                break;
            case 3:
                // Logs on every fixed step while waiting in step 3.
                Debug.Log("eulerAngleZ = " + eulerAngleZ);
				if (eulerAngleZ <= 180f)
                {
                    m_CarController.transform.localRotation = Quaternion.identity;
                    m_CarController.transform.Rotate(0, 0, 180);

                    m_CarController.turn = 0;
                    ++m_StepIndex;
                }
                break;
            case 4:

                if (m_CarController.transform.localPosition.y > 400)
                {
					this.m_bReplay = true;
                    this.init();
                }
                break;
        }

    }

    public void Teach6Update()
    {
        switch (m_StepIndex)
        {
            case 0:
                // Step 0 drives until x reaches -30, then stops the car and shows the wheel
                // marker.
                if (m_CarController.transform.localPosition.x >= -30)
                {
                    ++m_StepIndex;
                    m_CarController.speed = 0f;
                    m_CarController.turn = 0f;
					m_CircularWheelBL.gameObject.SetActive (true);
                }
                break;
            case 1:
                // Blinks the marker between red (G 0) and yellow (G 255): with a speed of 25, G
                // runs 0, 25 … 250, then 275 is capped to 255 and the direction reverses; each
                // peak counts one twinkle.
                m_ColorGValue += m_ColorGChangeSpeed;
                if (m_ColorGValue >= 255)
                {
                    m_ColorGValue = 255;
                    m_ColorGChangeSpeed = -m_ColorGChangeSpeed;
                    m_TwinkleCount++;

                    // On the third peak the marker hides and the car reverses with turn 31.5.
                    if (m_TwinkleCount >= 3)
                    {
                        m_StepIndex++;
                        this.m_CircularWheelBL.gameObject.SetActive(false);
                        m_CarController.speed = -SPEED;
                        m_CarController.turn = 30f + 1.5f;
                    }
                }
                else
                {
                    if (m_ColorGValue <= 0)
                    {
                        m_ColorGValue = 0;
                        m_ColorGChangeSpeed = -m_ColorGChangeSpeed;
                    }
                }
                this.m_CircularWheelBL.color = new Color(1f, m_ColorGValue / 255f, 0f);
                break;
            case 2:
                float eulerAngleZ = m_CarController.transform.localEulerAngles.z;
                // A heading below 1° or above 300° counts as straight, and the rotation is snapped
                // to exactly zero.
                if (eulerAngleZ < 1 || eulerAngleZ > 300)
                {
                    m_CarController.transform.localRotation = Quaternion.identity;
                    m_CarController.turn = 0f;
                    ++m_StepIndex;
                }
                break;
            case 3:
                // Step 3 replays the demo once the car passes below y -120.
                if (m_CarController.transform.localPosition.y < -120)
                {
                    ++m_StepIndex;

					this.m_bReplay = true;
					this.init ();
                }
                break;
        }

    }

    public void Teach7Update()
    {
        switch (m_StepIndex)
        {
            case 0:
                // Steps 0–1 curve the car until its heading falls below 37°, then stop it and pop
                // in the crash image. Step 2 waits for the callback, which restarts the car and
                // moves to step 3. Steps 3–7 steer -35 until 65°, snap to 90° at 90, steer 35
                // after x -50, snap straight, and replay below y -120.
                if (m_CarController.transform.localPosition.x > -50)
                {
                    m_CarController.turn = 35f;
                    ++m_StepIndex;
                }
                break;
            case 1:
                // eulerAngleZ is declared in this case but is in scope for the whole switch, so
                // later cases only assign it; they depend on this declaration.
                float eulerAngleZ = m_CarController.transform.localEulerAngles.z;
                if (eulerAngleZ < 37f)
                {
                    m_CarController.speed = 0f;

                    if (!this.m_ImageCrash7.GetComponent<TweenScale>())
                    {
                        this.m_ImageCrash7.gameObject.SetActive(true);
						this.m_ImageCrash7.transform.localScale = new Vector3 (0, 0, 1);
                        TweenScale tween = TweenScale.Begin(m_ImageCrash7.gameObject, 0.2F, Vector3.one);
                        tween.eventReceiver = gameObject;
                        tween.callWhenFinished = "callback_ScaleFinishOf7";
                    }

                    // Advances whether or not a new tween started; step 2 does nothing, so the
                    // callback is what moves the demo on.
                    ++m_StepIndex;
                }

                break;
            case 2:
                break;
            case 3:
                eulerAngleZ = m_CarController.transform.localEulerAngles.z;
                if (eulerAngleZ <= 65f)
                {
                    m_CarController.turn = -35f;
                    ++m_StepIndex;
                }
                break;
            case 4:
                eulerAngleZ = m_CarController.transform.localEulerAngles.z;
                if (eulerAngleZ >= 90f)
                {
                    m_CarController.transform.localRotation = Quaternion.identity;
                    m_CarController.transform.Rotate(0, 0, 90);

                    m_CarController.turn = 0f;
                    ++m_StepIndex;
                }
                break;
            case 5:
                if (m_CarController.transform.localPosition.x > -50)
                {
                    m_CarController.turn = 35f;
                    ++m_StepIndex;
                }
                break;
            case 6:
                eulerAngleZ = m_CarController.transform.localEulerAngles.z;
                if (eulerAngleZ < 1 || eulerAngleZ > 300)
                {
                    m_CarController.transform.localRotation = Quaternion.identity;
                    m_CarController.turn = 0f;
                    ++m_StepIndex;
                }
                break;
            case 7:
                if (m_CarController.transform.localPosition.y < -120)
                {
                    ++m_StepIndex;

					this.m_bReplay = true;
					this.init ();
                }
                break;
        }
    }

    public void callback_ScaleFinishOf7()
    {
        TweenScale com = this.m_ImageCrash7.GetComponent<TweenScale>();
        if (com)
        {
            Destroy(com);
        }

        // Restarts from the demo-7 start, facing 90° in reverse with turn 35, and bumps the step
        // from 2 to 3 for the second approach.
        this.m_ImageCrash7.gameObject.SetActive(false);

        m_CarController.transform.localRotation = Quaternion.identity;
        m_CarController.transform.localPosition = m_Positions[GameConfig.nTeachIndex];
        m_CarController.transform.Rotate(0, 0, 90);
        m_CarController.speed = -SPEED;
        m_CarController.turn = 35f;

        ++m_StepIndex;
    }

    public void Teach8Update()
    {
        switch (m_StepIndex)
        {
            case 0:
                // Step 0 blinks the body marker that init shows while the car is stopped, with the
                // same ramp and three-peak count as demo 6; it then hides the marker and reverses
                // straight.
                m_ColorGValue += m_ColorGChangeSpeed;
                if (m_ColorGValue >= 255)
                {
                    m_ColorGValue = 255;
                    m_ColorGChangeSpeed = -m_ColorGChangeSpeed;
                    m_TwinkleCount++;

                    if (m_TwinkleCount >= 3)
                    {
                        m_StepIndex++;
                        this.m_CircularBodyFR.gameObject.SetActive(false);
                        m_CarController.speed = -SPEED;
                        m_CarController.turn = 0;
                    }
                }
                else
                {
                    if (m_ColorGValue <= 0)
                    {
                        m_ColorGValue = 0;
                        m_ColorGChangeSpeed = -m_ColorGChangeSpeed;
                    }
                }
                this.m_CircularBodyFR.color = new Color(1f, m_ColorGValue / 255f, 0f);
                break;
            case 1:
                if (m_CarController.transform.localPosition.x > -50)
                {
                    m_CarController.turn = 35f;
                    ++m_StepIndex;
                }
                break;
            case 2:
                float eulerAngleZ = m_CarController.transform.localEulerAngles.z;
                // A heading below 28.82383° is where this demo shows the crash; the car stops, the
                // image pops in, and step 3 waits for the callback.
                if (eulerAngleZ < 28.82383f)
                {
                    m_CarController.speed = 0f;
                    if (!this.m_ImageCrash8.GetComponent<TweenScale>())
                    {
                        this.m_ImageCrash8.gameObject.SetActive(true);
                        this.m_ImageCrash8.transform.localScale = new Vector3(0, 0, 1);
                        TweenScale tween = TweenScale.Begin(m_ImageCrash8.gameObject, 0.2F, Vector3.one);
                        tween.eventReceiver = gameObject;
                        tween.callWhenFinished = "callback_ScaleFinishOf8";
                    }

                    ++m_StepIndex;
                }
                break;
            case 3:
                break;
        }
    }

    public void callback_ScaleFinishOf8()
    {
        TweenScale com = this.m_ImageCrash8.GetComponent<TweenScale>();
        if (com)
        {
            Destroy(com);
        }

        // init sets the step back to 0, so this increment does not carry into the replay.
        ++m_StepIndex;

		this.m_bReplay = true;
		this.init ();
    }

	// Teach_9
	public void Teach9Update()
	{
		switch (m_StepIndex)
		{
		case 0:
			// Steer 35 after x -50, then stop and pop in the crash image once y falls below 58;
			// step 2 waits for the callback, which replays the demo.
			if (m_CarController.transform.localPosition.x > -50)
			{
				m_CarController.turn = 35f;
				++m_StepIndex;
			}
			break;
		case 1:
			if (m_CarController.transform.localPosition.y < 58)
			{
				m_CarController.speed = 0f;
				if (!this.m_ImageCrash9.GetComponent<TweenScale>())
				{
					this.m_ImageCrash9.gameObject.SetActive(true);
					this.m_ImageCrash9.transform.localScale = new Vector3(0, 0, 1);
					TweenScale tween = TweenScale.Begin(m_ImageCrash9.gameObject, 0.2F, Vector3.one);
					tween.eventReceiver = gameObject;
					tween.callWhenFinished = "callback_ScaleFinishOf9";
				}
				++m_StepIndex;
			}
			break;
		case 2:
			break;
		}
	}

	public void callback_ScaleFinishOf9()
	{
		TweenScale com = this.m_ImageCrash9.GetComponent<TweenScale>();
		if (com)
		{
			Destroy(com);
		}

		++m_StepIndex;

		this.m_bReplay = true;
		this.init ();
	}

    public void init()
    {
		Debug.Log ("init INDEX = " + GameConfig.nTeachIndex);

		// The group bounds must be set before updateButtons, which compares the index against
		// them.
		if (GameConfig.nTeachIndex < 6)
		{
			this.MODE_MAX = 5;
			this.MODE_MIN = 0;
		}
		else
		{
			this.MODE_MIN = 6;
			this.MODE_MAX = 9;
		}

		updateButtons ();

        // Undoes demo 2's slow motion when it is left mid-curve.
        Time.timeScale = 1f;

        this.m_StepIndex = 0;
        for (int i = 0; i < this.m_DemoUI.Length; ++i)
        {
            this.m_DemoUI[i].gameObject.SetActive(false);
        }
        // m_DemoUI and m_Positions are read at the current index, so both need an entry for every
        // index from 0 to 9.
        this.m_DemoUI[GameConfig.nTeachIndex].gameObject.SetActive(true);
        m_CarController.transform.localRotation = Quaternion.identity;
        m_CarController.transform.localPosition = m_Positions[GameConfig.nTeachIndex];
        m_CarController.speed = 0f;
        m_CarController.turn = 0f;

		this.m_CarShadows.hideCars ();

        // Blink markers start hidden; demo 8 turns its marker back on in the switch below.
        this.m_CircularWheelBL.gameObject.SetActive(false);
        this.m_CircularBodyFR.gameObject.SetActive(false);
        // A crash tween left by leaving its demo mid-crash would block that demo's next crash.
        foreach (Image crash in new Image[] { m_ImageCrash3, m_ImageCrash7, m_ImageCrash8, m_ImageCrash9 })
        {
            Destroy(crash.GetComponent<TweenScale>());
        }


		// Text key per demo, for example index 3 gives "Teach_3"; OnLocalize then refreshes the
		// text.
		m_LocalizeMessage.key = STR_TEACH + "_" + GameConfig.nTeachIndex;
		m_LocalizeMessage.OnLocalize();

		if (GameConfig.nLanguage == Language.English)
		{
			m_LocalizeMessage.GetComponent<Text>().fontSize = 32;
		}
		else
		{
			m_LocalizeMessage.GetComponent<Text>().fontSize = 40;
		}

        // Starting state per demo: the sign of speed sets the direction (SPEED forward, -SPEED
        // reverse), and the Rotate calls add 90° or 180° to the reset heading.
        switch (GameConfig.nTeachIndex)
        {
            case 0:
                this.m_TurnSpeed = 1f;
                break;
            case 1:
                m_ChangeDirection = false;
                m_CarController.speed = SPEED;
                m_CarController.turn = 35f;

                this.m_ImageOrbit_BL.fillAmount = 0;
                this.m_ImageOrbit_FL.fillAmount = 0;
                this.m_ImageOrbit_BL.transform.localScale = new Vector3 (1,-1,1);
				this.m_ImageOrbit_BL.transform.localRotation = Quaternion.identity;
                this.m_ImageOrbit_BL.transform.Rotate(0,0,-15);

				this.m_ImageOrbit_FL.transform.localScale = new Vector3 (1,-1,1);
				this.m_ImageOrbit_FL.transform.localRotation = Quaternion.identity;
				this.m_ImageOrbit_FL.transform.Rotate(0,0,47);
                break;
            case 2:
                this.m_CarController.speed = -SPEED;
                this.m_CarController.turn = 35f;
                break;
            case 3:
                this.m_CarController.speed = SPEED - 0.01f;
                this.m_CarController.turn = 35f;
                this.m_ImageCrash3.gameObject.SetActive(false);
                break;
            case 4:
                m_CarController.transform.Rotate(0, 0, 180);
                this.m_CarController.speed = -SPEED;
                this.m_CarController.turn = -35f;
                break;
            case 5:
                m_CarController.transform.Rotate(0, 0, 180);
                this.m_CarController.speed = -SPEED;
                this.m_CarController.turn = 0f;
                break;
            case 6:
                m_CarController.transform.Rotate(0, 0, 90);
                m_CarController.speed = -SPEED;
                m_CarController.turn = 0f;
                this.m_CircularWheelBL.gameObject.SetActive(false);
                // G starts at 0 (red), with 25 per step and no twinkles counted, for the blink in
                // Teach6Update.
                m_ColorGValue = 0;
                this.m_CircularWheelBL.color = new Color(1f, m_ColorGValue / 255f, 0f);
                this.m_TwinkleCount = 0;
                this.m_ColorGChangeSpeed = 25;
                break;
            case 7:
                m_CarController.transform.Rotate(0, 0, 90);
                this.m_CarController.speed = -SPEED;
                this.m_CarController.turn = 0f;
                this.m_ImageCrash7.gameObject.SetActive(false);
                break;
            case 8:
                this.m_ImageCrash8.gameObject.SetActive(false);
                m_CarController.transform.Rotate(0, 0, 90);
                this.m_CarController.speed = 0f;
                this.m_CarController.turn = 0f;
                this.m_CircularBodyFR.gameObject.SetActive(true);
                m_ColorGValue = 0;
                this.m_CircularBodyFR.color = new Color(1f, m_ColorGValue / 255f, 0f);
                this.m_TwinkleCount = 0;
                this.m_ColorGChangeSpeed = 25;
                break;
			case 9:
				this.m_ImageCrash9.gameObject.SetActive(false);
				m_CarController.transform.Rotate(0, 0, 90);
				this.m_CarController.speed = -SPEED;
				this.m_CarController.turn = 0f;
				break;

        }

		// Only a user-started init, from Start or a button, plays the voice-over; clearing the
		// flag means the next such call plays it again.
		if (!m_bReplay)
		{
			m_TeachVoiceController.PlayVoice (GameConfig.nTeachIndex);
		}
		m_bReplay = false;
    }

}
