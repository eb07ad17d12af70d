/*
 * Drives the car through the 3D parking demo by replaying checkpoint actions. Each physics tick,
 * UpdateCarMoving feeds m_CarDataCur into TouchUIManager as brake, steer, gear and throttle. When
 * the current ParkingDemoTrigger is touched, it either applies that checkpoint's ParkingDemoAction
 * at once, or stores it in m_CarDataNext, brakes and sets m_bBuffer. Once the car stands still,
 * FixedUpdate runs the step's explanation, lines or gear change, and callback_StepFront copies the
 * stored values into m_CarDataCur after NextStepCount signals have arrived. Nothing past the
 * start-pose snap runs until OnStart's delayed BeginMove.
 */
using UnityEngine;

public class ParkingDemoObject : MonoBehaviour
{
    private ParkingDemoLine			m_ParkingDemoLine;

    /// <summary>
    /// Pending controls and step options from the last stopping checkpoint; they reach the car only
    /// through CopyNextToCur.
    /// </summary>
    public CarData m_CarDataNext = new CarData();
    /// <summary>
    /// Controls pushed to the car input on every physics tick.
    /// </summary>
    public CarData m_CarDataCur = new CarData();
    private bool m_bWaitToStart = true;
    private bool m_bWaitting;
    private bool m_bReadlyGear;
    /// <summary>
    /// True while the car is braking to a stop before a step runs; it starts true, so the first
    /// step runs once the car rests at the start point.
    /// </summary>
    private bool m_bBuffer = true;

    private TouchUIManager		m_SceneInput;

    public bool _RoadDemo = false;
    public int _ParkingDemoType;

	private StepType			m_StepType = StepType.Show2DLine;
	/// <summary>
	/// 1-based index of the next explanation; it picks the message key and voice clip and advances
	/// once per completed step.
	/// </summary>
	private int 				m_Step = 1;
    /// <summary>
    /// Number of callback_StepFront calls a step needs before it completes: ShownExplain adds one
    /// when a voice line will play, and each step type adds one more.
    /// </summary>
    private int					NextStepCount;

	private static ParkingDemoObject _instance;

	/// <summary>
	/// countFront counts callback_StepFront calls and count counts callback_Resume calls for the
	/// current step; both restart when a step begins.
	/// </summary>
	private int countFront = 0;
	private int count = 0;

	void Awake()
	{
		_instance = this;
		// Needs a scene object named "Canvas - 3DLine" carrying ParkingDemoLine, or Awake throws.
		m_ParkingDemoLine = GameObject.Find ("Canvas - 3DLine").GetComponent<ParkingDemoLine>();
    }
	
	public static ParkingDemoObject instance
	{
		get {
			return _instance;
		}
	}

	// Use this for initialization
	void Start () 
	{
    }

	public void OnStart ()
	{
		m_SceneInput = TouchUIManager.Instance();
		OnInit();
		// The car is held at the start marker for 2 seconds before BeginMove lets FixedUpdate go
		// further.
		Invoke ("BeginMove", 2.0f);
		NextStepCount = 2;
	}

	protected void BeginMove ()
	{
		m_bWaitting = false;
		m_bWaitToStart = false;
	}

	protected void OnInit ()
	{
        // The start checkpoint's action becomes the first pending step, while the current controls
        // are full brake and zero throttle, so the car stays put until that step runs.
        Transform transStart = ParkingDemoTriggerList.instance.startTrans();
        ParkingDemoAction pda = transStart.GetComponent<ParkingDemoAction>();
		m_bWaitting = true;
        m_bWaitToStart = true;

        m_CarDataNext.nGear = pda.m_Gear;
        m_CarDataNext.nBrake = pda.m_Brake;
        m_CarDataNext.nWheel = pda.m_Wheel;
        m_CarDataNext.nPower = pda.m_Power;

        m_CarDataCur.nPower = 0.0f;
        m_CarDataCur.nBrake = 1.0f;
        m_CarDataCur.nExplain = true;
        m_CarDataNext.nExplain = pda.m_Explain;

        // The demo opens with the Show2DLine step once the car is still.
        m_StepType = StepType.Show2DLine;
    }

    public void adjustCarPosition()
    {
        Transform transStart = ParkingDemoTriggerList.instance.startTrans();
        // Keeps the car's own height and snaps only x, z and rotation to the start marker.
        Player.Instance().PlayerCar.position = new Vector3(transStart.position.x, Player.Instance().PlayerCar.position.y, transStart.position.z);
        Player.Instance().PlayerCar.rotation = transStart.rotation;
    }

    private void CopyNextToCur ()
    {
        m_CarDataCur.nBrake = m_CarDataNext.nBrake;
        m_CarDataCur.nGear = m_CarDataNext.nGear;
        m_CarDataCur.nPower = m_CarDataNext.nPower;
        m_CarDataCur.nWheel = m_CarDataNext.nWheel;

        m_CarDataCur.nActionType = m_CarDataNext.nActionType;
        m_CarDataCur.n3DLineDis = m_CarDataNext.n3DLineDis;
        m_CarDataCur.n3DLineBack = m_CarDataNext.n3DLineBack;
        m_CarDataCur.n3DLineAngleNum = m_CarDataNext.n3DLineAngleNum;
        m_CarDataCur.n2DLine = m_CarDataNext.n2DLine;
        m_CarDataCur.nExplain = m_CarDataNext.nExplain;
        // Mirrors the new steering value on the on-screen wheel.
        UIDemoLayer.instance.SetWheelAngle(m_CarDataCur.nWheel);
    }

	protected void FixedUpdate ()
    {
        if (!DemoManager.instance.m_b3DDemo)
        {
            return;
        }

        // Until BeginMove fires, the car is pinned to the start marker each tick.
        if (m_bWaitToStart)
        {
            adjustCarPosition();
            return;
        }

        if (m_bWaitting)
        {
            return;
        }

        if (m_bBuffer)
        {
            bool speedZero = false;
            // Speeds within 0.001 count as stopped; without a Player the step never begins.
            if (Player.Instance() && Mathf.Abs(Player.Instance().PlayerCarAxles.speed) <= 0.001f)
            {
                speedZero = true;
            }

            if (speedZero)
            {
                // Counters restart for the new step. For Normal with an explanation, ShownExplain
                // makes NextStepCount 1, the case makes it 2, and the immediate callback_StepFront
                // brings countFront to 1, so the step finishes only when the voice line ends and
                // DemoVoiceController sends the second call. Without an explanation, NextStepCount
                // is 1 and the step finishes at once.
                count = 0;
                NextStepCount = 0;
                countFront = 0;
                switch (m_StepType)
                {
                    case StepType.Normal:
                        ShownExplain ();
                        NextStepCount++;
					    callback_StepFront ();
                        break;
                    case StepType.GearChange:
                        ShownExplain ();
                        NextStepCount++;
					    // With no explanation, count and NextStepCount both reach 1 in
					    // callback_Resume, which restarts the counters and completes the step
					    // through callback_StepFront.
					    callback_Resume ();
                        break;
                    // Show3DLine draws the guide, and the step then waits for callback_StepFront
                    // calls from other callers.
                    case StepType.Action:
                        NextStepCount++;
                        Show3DLine ();
                        break;
                    case StepType.Show2DLine:
                        ShownExplain ();
                        NextStepCount++;
					    DemoManager.instance.Show3DPathsLine ();
                        break;
                    case StepType.ActionAnd2DLine:
                        NextStepCount++;
                        Show3DLine ();
					    break;
                }

                // Clearing the buffer here makes the step start once per stop; UpdateCarMoving
                // still runs below, so the braking controls stay applied while the step waits.
                m_bBuffer = false;             
            }
        }

        UpdateCarMoving();
    }

	private void Show3DLine ()
	{
		// A Normal action draws nothing.
		switch (m_CarDataNext.nActionType)
		{
		case DemoActionType.Normal:
			break;
		case DemoActionType.Line3D:
			PlayerCarLines playerCarLines = Player.Instance().PlayerCar.GetComponent<PlayerCarLines> ();
			// Line3D draws only backward lines. The back end marker is moved along local x to
			// n3DLineDis / 1.2 past the back start, so a distance of 6 puts it 5 units away.
			if (m_CarDataNext.n3DLineBack)
			{
                Vector3 pos = playerCarLines.nBackEnd.localPosition;
                pos.x = playerCarLines.nBackStart.localPosition.x + m_CarDataNext.n3DLineDis / 1.2f;
                playerCarLines.nBackEnd.localPosition = pos;
                m_ParkingDemoLine.showLine (playerCarLines.nBackStart.position, playerCarLines.nBackEnd.position, m_CarDataNext.n3DLineDis, Player.Instance().FollowCamera.GetComponent<Camera>());
            }
			break;
		case DemoActionType.Line3DGlobal:
			PlayerCarLines playerCarLines0 = Player.Instance().PlayerCar.GetComponent<PlayerCarLines> ();
			if (m_CarDataNext.n3DLineBack)
			{
                // Global lines align the end marker with the front start marker's world z and
                // place it 2.0833333 world units below its own start marker on x.
                Vector3 pos = playerCarLines0.nBackEnd.position;
                pos.z = playerCarLines0.nFrontStart.position.z;
                pos.x = playerCarLines0.nBackStart.position.x - 2.0833333f;
                playerCarLines0.nBackEnd.position = pos;
                m_ParkingDemoLine.showLine (playerCarLines0.nBackStart.position, playerCarLines0.nBackEnd.position, 0, Player.Instance().FollowCamera.GetComponent<Camera>());
            }
			else
			{
                Vector3 pos = playerCarLines0.nFrontEnd.position;
                pos.z = playerCarLines0.nFrontStart.position.z;
                pos.x = playerCarLines0.nFrontStart.position.x - 2.0833333f;
                playerCarLines0.nFrontEnd.position = pos;
                m_ParkingDemoLine.showLine (playerCarLines0.nFrontStart.position, playerCarLines0.nFrontEnd.position, 0, Player.Instance().FollowCamera.GetComponent<Camera>());
            }
			break;
		case DemoActionType.Angle:
			PlayerCarLines playerCarLines1 = Player.Instance().PlayerCar.GetComponent<PlayerCarLines> ();
			// Marks a 45 degree guide at the nAngle45 point.
			m_ParkingDemoLine.showAngle (playerCarLines1.nAngle45, 45, Player.Instance().FollowCamera.GetComponent<Camera>());
			break;
		default:
			break;
		}
	}

    private void UpdateCarMoving ()
	{
        // Applied every tick, including while buffering, so the braking values set at a checkpoint
        // take effect at once.
        m_SceneInput.SetBrakeInput(m_CarDataCur.nBrake);
        m_SceneInput.SetSteerInput(m_CarDataCur.nWheel);
        m_SceneInput.SetGearInput(m_CarDataCur.nGear);
        m_SceneInput.SetThrolleInput(m_CarDataCur.nPower);

        Transform trans = ParkingDemoTriggerList.instance.curTrans();
        if (trans == null)
        {
			Debug.LogError("trans = null");
            if (!m_bBuffer && countFront == NextStepCount)
            {
                // With no current checkpoint the list has run out, so the demo ends here once the
                // last stop's step has run.
                DemoUIManager.instance.OnFinish();
            }
        }
        else
        {
            // 判断是否完成
            ParkingDemoTrigger pdt = trans.GetComponent<ParkingDemoTrigger>();
            if (pdt.istriged)
            {
                //到达目的地
                ParkingDemoAction pda = trans.GetComponent<ParkingDemoAction>();

				// A checkpoint stops the car when it changes gear, has a non-Normal action or
				// carries an explanation; otherwise its controls apply immediately without
				// stopping.
				if (m_CarDataCur.nGear != pda.m_Gear || pda.m_ActionType != DemoActionType.Normal || pda.m_Explain)
                {
					// 换挡，或者3DLINE， 或者还有提示
					m_StepType = StepType.Normal;
					// Later checks override earlier ones: Action beats GearChange, and a 2D line
					// turns Action into ActionAnd2DLine and anything else into Show2DLine. A gear
					// change plus a 2D line with a Normal action therefore runs as Show2DLine.
					if (m_CarDataCur.nGear != pda.m_Gear)
					{
                        m_StepType = StepType.GearChange;
                    }
					if (pda.m_ActionType != DemoActionType.Normal)
					{
						m_StepType = StepType.Action;
					}
					if (pda.m_2DLine)
					{
						if (m_StepType == StepType.Action)
						{
							m_StepType = StepType.ActionAnd2DLine;
						}
						else
						{
							m_StepType = StepType.Show2DLine;
						}
					}
					m_CarDataNext.nGear	= pda.m_Gear;
					m_CarDataNext.nBrake	= pda.m_Brake;
					m_CarDataNext.nWheel	= pda.m_Wheel;
					m_CarDataNext.nPower	= pda.m_Power;

					m_CarDataNext.nActionType = pda.m_ActionType;
					m_CarDataNext.n3DLineDis = pda.m_3DLineDis;
					m_CarDataNext.n3DLineBack = pda.m_3DLineBack;
					m_CarDataNext.n3DLineAngleNum = pda.m_3DLineAngleNum;
					m_CarDataNext.n2DLine = pda.m_2DLine;
					m_CarDataNext.nExplain = pda.m_Explain;

					// Zero throttle with half brake slows the car, and m_bBuffer makes FixedUpdate
					// wait for it to stop before running the step.
					m_CarDataCur.nPower = 0.0f;
					m_CarDataCur.nBrake = 0.5f;
					m_bBuffer = true;
				}
				else
				{
					// 如果只是DNA的情况, 因为Update could happen during Fixed Update. causing multiple triggerenter.
					m_CarDataCur.nGear	= pda.m_Gear;
					m_CarDataCur.nBrake	= pda.m_Brake;
					m_CarDataCur.nWheel	= pda.m_Wheel;
					m_CarDataCur.nPower	= pda.m_Power;

					m_CarDataCur.nActionType = pda.m_ActionType;
					m_CarDataCur.n3DLineDis = pda.m_3DLineDis;
					m_CarDataCur.n3DLineBack = pda.m_3DLineBack;
					m_CarDataCur.n3DLineAngleNum = pda.m_3DLineAngleNum;
					m_CarDataCur.nExplain = pda.m_Explain;
					m_CarDataCur.n2DLine = pda.m_2DLine;
					UIDemoLayer.instance.SetWheelAngle(m_CarDataCur.nWheel);
				}

				// The trigger is hidden and the list moves on, so each checkpoint is handled once.
				pdt.gameObject.SetActive (false);
				ParkingDemoTriggerList.instance.next ();
			}
		}
    }

	public void ShowNext ()
	{
		// CancelInvoke with no argument cancels every pending Invoke on this component, here the
		// delayed BeginMove.
		CancelInvoke();
	}

	public void ShownExplain ()
	{
		// A step with an explanation needs one more callback, the end of its voice line, and it
		// shows message m_Step.
		if (m_CarDataNext.nExplain)
		{
			NextStepCount++;
			UIDemoLayer.instance.showStep(m_Step);
		}
	}

	#region callback
	public void callback_StepFront ()
	{
		countFront++;
		Debug.LogError("~~~countFront = " + countFront + " NextStepCount = " + NextStepCount);
		// Calls before the required count only record progress.
		if (countFront != NextStepCount)
		{
			return;
		}

		CopyNextToCur ();
		DemoManager.instance.Hide3DPathLine ();
		// A step whose gear is AutoMaticState.Length, with no checkpoint left, ends the demo;
		// m_Step still advances.
		if (m_CarDataCur.nGear == AutoMaticState.Length && ParkingDemoTriggerList.instance.curTrans() == null)
		{
			DemoUIManager.instance.OnFinish();
		}
		m_Step++;
	}

	public void callback_Resume ()
	{
		// Counts resume signals against NextStepCount. When the count is reached, the step's
		// second phase starts with fresh counters and again adds one for an explanation.
		count++;
		Debug.LogError("count = " + count + " NextStepCount = " + NextStepCount);
		if (count != NextStepCount)
		{
			return;
		}

		NextStepCount = 0;
		countFront = 0;

		switch (m_StepType)
		{
		case StepType.Normal:
			ShownExplain ();
			NextStepCount++;	// 仅1步换挡，加这个判断是为了包括第一步声音
			callback_StepFront ();
			break;
		case StepType.GearChange:
			ShownExplain ();
			NextStepCount++; // 换挡动作
			callback_StepFront ();
			break;
		case StepType.Action:
			ShownExplain ();
			NextStepCount++;	// 动作动画，加这个判断是为了包括第一步声音
			callback_StepFront ();
			break;
		case StepType.Show2DLine:
			ShownExplain ();
			NextStepCount++;
			// The two line types end by showing the path lines and leave callback_StepFront to
			// other callers.
			DemoManager.instance.Show3DPathsLine ();
			break;
		case StepType.ActionAnd2DLine:
			ShownExplain ();
			NextStepCount++;
			DemoManager.instance.Show3DPathsLine ();
			break;
		}
		count = 0;
	}
	#endregion

	private void showFinish ()
	{
		CancelInvoke ();
	}
}
