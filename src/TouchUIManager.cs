/*
 * Acts as the central touch-input hub, found through the static Instance(): Awake caches it and
 * looks up each on-screen control by child name. Readers call the Get methods for steer, throttle,
 * brake, gear and fly values. Keyboard keys checked in Update take priority over the touch
 * controls for steer, throttle and brake. Each frame Update also polls PlayerControlConfig and,
 * when direction or mode changed, re-lays out the controls and shows the set belonging to the
 * mode. Because Awake fills every control field, the other methods must run after it.
 */
using UnityEngine;

//this script is used to control all the UI of the game. 
//including the position of controlling bar, visible of UIs ,( eg visible of wheel and tilt ).
//also contain the input from UIs.

public class TouchUIManager : MonoBehaviour
{
	private float SteerButtonOffset = 0.4f;

	private static TouchUIManager _instance = null;
	/// <summary>
	/// Returns null until an instance has run Awake; a later instance replaces the earlier one.
	/// </summary>
	public static TouchUIManager Instance()
	{
		return _instance;
	}

    public bool StartEngineInput
    {
        get { return startEngineInput; }
        set { startEngineInput = value; }
    }

	private MyCarWheel carWheel = null;
	private HandDragTurn steerButtons = null;
	private TiltInput tiltInput = null;
	private MyCarGear carGear = null;
	private MyCarBrake carBrake = null;
	private MyCarPadel padelDrag = null;
	private HandDrag flyHand = null;
	private HandDrag throlleDrag = null;

    private bool startEngineInput = false;

	/// <summary>
	/// A held steering key wins and gives -1 or 1; otherwise the value comes from the tilt or wheel
	/// control for the current mode, and any other mode gives 0.
	/// </summary>
	public float GetSteerInput()
	{
		if (IsSteerKeyInput)
		{
			return steer;
		}

        switch (playerControlMode)
        {
            case PlayerControlMode.GRIVITY:
                return tiltInput.OutputValue;
            case PlayerControlMode.WHEEL:
                return carWheel.OutputValue;
            default:
                return 0;

        }
	}

	/// <summary>
	/// Writes only to the control of the current mode; in any other mode the value is dropped.
	/// </summary>
	public void SetSteerInput(float v)
	{
        switch (playerControlMode)
        {
            case PlayerControlMode.GRIVITY:
                 tiltInput.OutputValue = v;
                break;
            case PlayerControlMode.WHEEL:
                 carWheel.OutputValue = v;
                break;


        }

	}

	// reset Input after player died
	public void Reset()
	{
		Debug.Log("Reset ~~~~~~~~~~~!!!");
        // Clears the engine flag and puts steer 0, throttle 0 and a light brake of 0.05 back into
        // the touch controls; keyboard overrides are not affected.
        StartEngineInput = false;

        SetSteerInput(0f);
        SetBrakeInput(0.05f);
        SetThrolleInput(0f);
	}

	// for keyboards.you can change the code as you can simulate
	// the throttle(accelerate) input from shooting or other event
	private float throlle;
	/// <summary>
	/// While a throttle key is held this returns 1, with reversing carried by the gear rather than
	/// the sign; otherwise it returns the pedal value.
	/// </summary>
	public float GetThrolleInput()
	{
		if (IsThrottleKeyInput)
		{
			return throlle;
		}
		return padelDrag.OutputValue;
	}

	public void SetThrolleInput(float v)
	{
		padelDrag.OutputValue = v;
	}


	//use for player fly
	public float GetFlyInput()
	{
		return flyHand.OutputValue;
	}

	public void SetFlyInput(float v)
	{
		flyHand.OutputValue = v;
	}

	public void SetGearInput(AutoMaticState s)
	{
		carGear.OutputValue = s;
	}

	public AutoMaticState getGearInput()
	{
		return carGear.OutputValue;
	}

	private float brake;
	public float getBrakeInput()
	{
		// Space gives a full brake of 1; without it the brake control's value is returned.
		if (IsBrakeKeyInput)
		{
			return brake;
		}
		return carBrake.OutputValue;
	}
	public void SetBrakeInput(float v)
	{
		carBrake.OutputValue = v;
	}

    /// <summary>
    /// Set each frame by Update from the keyboard; while one is true, the matching Get method
    /// returns the stored key value instead of the touch control.
    /// </summary>
    private bool IsSteerKeyInput = false;
    private bool IsThrottleKeyInput = false;
    private bool IsBrakeKeyInput    = false;
    private float steer = 0;



	void Awake()
	{
        _instance = this;

        // Each control is looked up as a child with exactly this name and must carry the named
        // component.
        carWheel = transform.Find("MyCarWheel").GetComponent<MyCarWheel>();
        carGear = transform.Find("MyCarGear").GetComponent<MyCarGear>();
        carBrake = transform.Find("MyCarBrake").GetComponent<MyCarBrake>();
        padelDrag = transform.Find("MyCarPadel").GetComponent<MyCarPadel>();
        steerButtons = transform.Find("MyCarSteerButton").GetComponent<HandDragTurn>();
        tiltInput = transform.Find("MyCarTiltController").GetComponent<TiltInput>();
        flyHand = transform.Find("FlyHand").GetComponent<HandDrag>();
        throlleDrag = transform.Find("MoveHand").GetComponent<HandDrag>();

        playerControlDirectionTemp = PlayerControlConfig.playerControlDirection;
        playerControlMode = PlayerControlConfig.playerControlMode;
		
	}

    private void OnEnable()
    {
        // Subscribed while enabled; OnDisable and OnDestroy both remove the handlers, and removing
        // one that is already gone does nothing.
        MyCarWheel.On_ChangeWheelAngle += new MyCarWheel.ChangeWheelAngleHandler(SetSteerValueByWheel);
        MyCarGear.On_ChangeGear += new MyCarGear.ChangeGearHandler(OnChangeGear);
    }
    private void OnDisable()
    {
        UnsubscribeEvent();
    }
    private void OnDestroy()
    {
        UnsubscribeEvent();
    }
    private void UnsubscribeEvent()
    {
        MyCarWheel.On_ChangeWheelAngle -= new MyCarWheel.ChangeWheelAngleHandler(SetSteerValueByWheel);
        MyCarGear.On_ChangeGear -= new MyCarGear.ChangeGearHandler(OnChangeGear);
    }

    //send event to player

    private void OnChangeGear(CHANGEGEARSTATE gearState)
    {
        // The gear state is not used; any gear change starts the preview move when a PlayerPreview
        // exists.
        if(PlayerPreview.instance)
            PlayerPreview.instance.StartMove();
    }

    private bool isEqual(float valueA, float valueB)
    {
        if (Mathf.Abs(valueA - valueB) < 0.01f)
            return true;
        return false;
    }

	private int count = 0;
    private float mCacheAngle = 0.0f;
    private bool mDrawingLine = false;

    public void SetSteerValueByWheel(RotateDirection rotateDirection, float angle)
    {

        // Direction and angle are not used; any wheel turn only starts the preview move.
        if (PlayerPreview.instance)
            PlayerPreview.instance.StartMove();


	}

    private float tempDpi = 0;

	void Start()
	{
		// Runs after Awake has filled the control fields, so the mode's controls are shown before
		// the first frame.
		ResetControls();
        tempDpi = MathTools.dpi;
	}

	public void SetWheelControlShow(bool b)
	{
		carWheel.IsEnable = b;
	}

	public void SetSteerButtonsShow(bool b)
	{
		steerButtons.IsEnable = b;
		
	}

	public void SetGearShow(bool b)
	{
		carGear.IsEnable = b;
	}

	public void SetBrakeShow(bool b)
	{
		carBrake.IsEnable = b;
	}

	public void SetPadelShow(bool b)
	{
		padelDrag.IsEnable = b;
	}

	public void SetTiltVisible(bool b)
	{
		tiltInput.IsEnable = b;
	}

	public void SetFlyHandVisible(bool b)
	{
		flyHand.IsEnable = b;
	}

	public void SetThrolleDragVisible(bool b)
	{
		throlleDrag.IsEnable = b;
	}


    /// <summary>
    /// 触摸操作区朝向，切换之后，需要对各个操作区设置
    /// </summary>
    private void ResetControlsDirection()
    {
        // Each control recomputes its screen rectangle, e.g. after the left/right hand layout
        // changes.
        carWheel.setRect();
        steerButtons.SetRect();
        carBrake.setRect();
        padelDrag.setRect();
        carGear.setRect();
        flyHand.SetRect();
        throlleDrag.SetRect();
    }

	




    /// <summary>
    /// player control Mode in settings ,will invoke this function
    /// </summary>
    public void ResetControlMode()
    {

        // Only GRIVITY and WHEEL change visibility; in any other mode the controls keep their
        // current visibility, but their rectangles are still reset.
        switch (playerControlMode)
        {
            case PlayerControlMode.GRIVITY:
                SetWheelControlShow(false);
                SetSteerButtonsShow(false);
                SetTiltVisible(true);
                SetGearShow(true);
                SetBrakeShow(true);
                SetPadelShow(true);
                SetFlyHandVisible(false);
                SetThrolleDragVisible(false);
                break;

            case PlayerControlMode.WHEEL:
                SetWheelControlShow(true);
                SetSteerButtonsShow(false);
                SetTiltVisible(false);
                SetGearShow(true);
                SetBrakeShow(true);
                SetPadelShow(true);
                SetFlyHandVisible(false);
                SetThrolleDragVisible(false);
                break;

            default:
                break;   
        }


        ResetControlsDirection();
    }


    public void SetControlsActivated(bool b)
    {
        // Toggles the components' enabled flags rather than visibility; the tilt control is not
        // included.
        carWheel.enabled = b;
        steerButtons.enabled = b;
        carBrake.enabled = b;
        padelDrag.enabled = b;
        carGear.enabled = b;
        flyHand.enabled = b;
        throlleDrag.enabled = b;
    }

    private PlayerControlConfig.ConttrolDirection playerControlDirectionTemp;
    private PlayerControlMode playerControlMode;
	void Update()
	{
        // A direction change only re-lays out the controls; a mode change also switches which
        // controls are shown.
        if (playerControlDirectionTemp != PlayerControlConfig.playerControlDirection)
        {
            playerControlDirectionTemp = PlayerControlConfig.playerControlDirection;
            ResetControlsDirection();
        }

        if (playerControlMode != PlayerControlConfig.playerControlMode)
        {
            playerControlMode = PlayerControlConfig.playerControlMode;
            ResetControlMode();
        }

        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow) ||
            Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            // With both keys held, S or Down wins; the gear is switched to Back and throttle set
            // to 1, so reversing is expressed through the gear.
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                if (Instance().getGearInput() != AutoMaticState.Back)
                {
                    carGear.OutputValue = AutoMaticState.Back;
                }
                IsThrottleKeyInput = true;
                throlle = 1.0f;
            }
            else
            {
                if (getGearInput() != AutoMaticState.Forword)
                {
                    carGear.OutputValue = AutoMaticState.Forword;
                }
                IsThrottleKeyInput = true;
                throlle = 1.0f;
            }
        }
        else
        {
            IsThrottleKeyInput = false;
        }

        if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) ||
            Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
        {
            IsSteerKeyInput = true;
            // If both directions are held, A or Left wins and gives -1.
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                IsBrakeKeyInput = true;
                steer = -1.0f;
            }
            else
            {
                IsBrakeKeyInput = true;
                steer = 1.0f;
            }
        }
        else
        {
            IsSteerKeyInput = false;
        }

        if(Input.GetKey(KeyCode.Space))
        {
            IsBrakeKeyInput = true;
            brake = 1.0f;
        }
        else
        {
            IsBrakeKeyInput = false;
        }
    }
    
    /// <summary>
    /// change control bar positions
    /// </summary>
    public void ResetControls()
    {
        // Only re-applies the control mode, which also resets every control's rectangle.
        ResetControlMode();
    }

    /// <summary>
    /// 重置控制操作区值为初始值
    /// 在初始化和退回主界面的时候调用
    /// </summary>
    public void ResetControlValue()
    {
        // Clears the drag state and the finger index (-1 meaning no finger) of every control; the
        // tilt control is not touched.
        carWheel.isDraged = false;
        carWheel.wheelIndex = -1;

        carGear.isDraged = false;
        carGear.gearFingerIndex = -1;

        carBrake.isDraged = false;
        carBrake.brakeFingerIndex = -1;


        padelDrag.isDraged = false;
        padelDrag.padelFingerIndex = -1;

        steerButtons.isDraged = false;
        steerButtons.FingerIndex = -1;

        flyHand.isDraged = false;
        flyHand.FingerIndex = -1;

        throlleDrag.isDraged = false;
        throlleDrag.FingerIndex = -1;
    }
}
