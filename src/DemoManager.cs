/*
 * Runs a step-by-step parking demo. Each step is a list of transforms taken from ParkingDemoArrow:
 * the first entry places the player car, and the rest form a spline that is drawn as an arrow. In
 * 2D mode, OnNextStep and OnPreStep move the car, show any explain overlay through
 * ParkingDemoLine, and rebuild the spline. Update then lengthens the visible part of the arrow
 * each frame until the whole arrow shows. OnStart3D hands control to the follow camera and
 * ParkingDemoObject; after that, Show3DPathsLine and Hide3DPathLine drive the arrow. mStep counts
 * from 1, so step n reads mStepArray[n - 1], and 0 means no step is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;

public class DemoManager : MonoBehaviour
{

	public Camera m_DemoCamera;
	public bool m_b3DDemo;
	public bool m_bInActive;
	public bool m_bShowLine;
	private VectorLine mArrowLine;
	private ParkingDemoArrow mParkingDemoArrow;
	private ParkingDemoLine m_ParkingDemoLine;

	/// <summary>
	/// Number of segments added to mEndIndex per second. At 50, a 100-segment spline takes 2
	/// seconds to show in full.
	/// </summary>
	private int m_Speed =50;

	/// <summary>
	/// Step counter that starts at 1. While it is 0, Update returns at once and draws nothing.
	/// </summary>
	private int mStep;

	public GameObject m_ParkingSpace;
	/// <summary>
	/// mStartIndex and mEndIndex give the range of segments to draw. They are floats so that growth
	/// smaller than one segment per frame adds up before it is cut to an int for drawStart and
	/// drawEnd.
	/// </summary>
	private float mStartIndex;
	private float mEndIndex;
	/// <summary>
	/// Every spline point's y is replaced with one of these heights: CUBE3D_Y in the 3D demo and
	/// CUBE2D_Y in 2D steps.
	/// </summary>
	private const float CUBE3D_Y =0.1f;
	private const float CUBE2D_Y =1.55f; 
	/// <summary>
	/// Singleton reference set in Awake. A later instance overwrites it.
	/// </summary>
	public static DemoManager _instance;
	public static DemoManager instance
	{
		get
		{
			return _instance;
		}
	}
    public Texture2D TexLine2;
    public Texture2D TexFront;
    public Texture2D TexBack;
    /// <summary>
    /// Static, so the end cap is registered with Vectrosity only once, even if DemoManager is
    /// created again.
    /// </summary>
    private static bool initEndCap = true;

    void Awake()
    {
        _instance = this;
        CameraFade cf = CameraFade.instance;
        if (initEndCap)
        {
            VectorLine.SetEndCap("Line_DemoArrowValue", EndCap.Both, TexLine2, TexBack, TexFront);
            initEndCap = false;
        }
        // The list of 50 zero points is a placeholder. MakeSpline fills it when a step is built.
        mArrowLine = new VectorLine("Line_DemoArrow", new List<Vector3>(new Vector3[50]), 30.0f, LineType.Continuous, Joins.Fill);
        mArrowLine.endCap = "Line_DemoArrowValue";

        mArrowLine.drawDepth = 4;
        // Lines are drawn through a camera; Update sets that camera as worldCamera on every frame.
        VectorLine.canvas.renderMode = RenderMode.ScreenSpaceCamera;

        mParkingDemoArrow = gameObject.GetComponentInChildren<ParkingDemoArrow>();
        mStep = 0;
    }

    void Start()
    {
        // Looks the object up by name, so an object called "Canvas - 3DLine" carrying
        // ParkingDemoLine must be in the scene.
        m_ParkingDemoLine = GameObject.Find("Canvas - 3DLine").GetComponent<ParkingDemoLine>();

        UIDemoLayer.instance.onClickStart3D();
    }

    void Update()
    {
        if (mStep == 0)
        {
            return;
        }
        // Past the last step, or on a place-only step, only the step buttons are refreshed and
        // nothing is drawn.
        if (mStep > mParkingDemoArrow.mStepArray.Count || ((ArrayList)mParkingDemoArrow.mStepArray[mStep - 1]).Count == 1)
        {
            callback_finishThisStep();
            return;
        }
		
		// Once Hide3DPathLine has cleared this flag, the arrow stops growing and is no longer
		// drawn.
		if(!m_b3DPathLineEnable)
		{
			return;
		}
        // At 60 fps, each frame adds 50 / 60, about 0.83 segments.
        mEndIndex += Time.deltaTime * m_Speed;
        // Clamps the range to the whole spline. m_bShowLine is cleared here, so the completion
        // call runs once per spline.
        if (mEndIndex >= mArrowLine.GetSegmentNumber())
        {
            mEndIndex = mArrowLine.GetSegmentNumber();
            if (m_bShowLine)
            {
                if (m_b3DDemo)
                {
                    ParkingDemoObject.instance.callback_StepFront();
                }
                else
                {
                    callback_finishThisStep();
                }
                m_bShowLine = false;
            }
        }

        VectorLine.canvas.worldCamera = UIRoot.instance.m_3DCamera;
        if (mArrowLine.active == false)
        {
            mArrowLine.active = true;
        }
        // The casts truncate: an mEndIndex of 12.7 sets drawEnd to 12.
        mArrowLine.drawStart = (int)mStartIndex;
        mArrowLine.drawEnd = (int)mEndIndex;
        mArrowLine.Draw3D();
    }

    /// <summary>
    /// Enters 2D mode without changing mStep. The parking space blinks with a 0.5 s ping-pong fade,
    /// then after 1.5 s HideParkingSpace hides it and refreshes the step buttons.
    /// </summary>
    public void OnStart2D()
    {
        m_b3DDemo = false;
        UIDemoLayer.instance.set2DStepButtonsEnable(false);
        UIDemoLayer.instance.showStep(mStep);
        Flicker(m_ParkingSpace,0.5f);
		Invoke("HideParkingSpace",1.5f);
        mStartIndex = 0;
        mEndIndex = 0;
        mArrowLine.active = false;
    }

    /// <summary>
    /// isFirst also marks the step as seen, so bFirst is true only on the first call for a given
    /// mStep.
    /// </summary>
    private void callback_finishThisStep()
    {
        bool bFirst = mParkingDemoArrow.isFirst(mStep);
        UIDemoLayer.instance.update2DStepButtons(mStep, mParkingDemoArrow.mStepArray.Count, bFirst);
    }

    public void OnNextStep()
    {
        callback_NextStep();
    }

    public void OnPreStep()
    {
        callback_PreStep();
    }

    /// <summary>
    /// Does nothing in 3D mode. Moving past the last step shows the Start3D button. A step with one
    /// transform only places the car. A longer step places the car at entry 0, runs its explain
    /// action if it has one, and builds the spline from the remaining entries. For example, 4
    /// transforms put the car at [0] and give a spline through 3 points.
    /// </summary>
    private void callback_NextStep()
    {
        if (m_b3DDemo)
        {
            return;
        }
        mStep++;

        // Clears the previous step's explain line before the new step runs its own.
        m_ParkingDemoLine.hideLine();
        if (mStep > mParkingDemoArrow.mStepArray.Count)
        {
            UIDemoLayer.instance.m_ButtonStart3D.gameObject.SetActive(true);

            return;
        }
        ArrayList mStep1Array = (ArrayList)mParkingDemoArrow.mStepArray[mStep - 1];
        if (mStep1Array.Count == 0)
        {
            Debug.LogError("当前节点配置异常:" + (mStep - 1));
        }
        else
        {
            if (mStep1Array.Count == 1)
            {
                m_bInActive = false;
                m_bShowLine = false;
                Transform mStepStart = (Transform)mStep1Array[0];
                setPlayerPosition(mStepStart);
                mStartIndex = 0;
                mEndIndex = 0;
                mArrowLine.active = false;
                UIDemoLayer.instance.showStep(mStep);
            }
            else
            {
                m_bInActive = false;
                m_bShowLine = true;
                Transform mStepStart = (Transform)mStep1Array[0];
                setPlayerPosition(mStepStart);
                ParkingDemoAction demoAction = mStepStart.GetComponent<ParkingDemoAction>();
                if (demoAction == null)
                {
                    Debug.Log("缺少ParkingDemoAction");
                }
                else
                {
                    // m_bInActive is true only while the current step has an explain action.
                    m_bInActive = true;
                    StopForExplain(demoAction);

                }

                Vector3[] vector3s = new Vector3[mStep1Array.Count - 1];
                for (int i = 0; i < vector3s.Length; i++)
                {
					vector3s[i] = ((Transform)mStep1Array[i + 1]).position;
					vector3s[i].y = CUBE2D_Y;
                }
                mArrowLine.MakeSpline(vector3s, false);

                // Resets the range to 0 so that Update grows the new arrow from its start.
                mStartIndex = 0;
                mEndIndex = 0;
                UIDemoLayer.instance.showStep(mStep);
            }
        }
    }

    /// <summary>
    /// Mirrors callback_NextStep but moves back one step. Stepping to 0 or below restarts the 2D
    /// intro through OnStart2D.
    /// </summary>
    private void callback_PreStep()
    {
        if (m_b3DDemo)
        {
            return;
        }

        mStep--;

        m_ParkingDemoLine.hideLine();
        if (mStep > mParkingDemoArrow.mStepArray.Count)
        {
            UIDemoLayer.instance.m_ButtonStart3D.gameObject.SetActive(true);
            return;
        }

        if (mStep <= 0)
        {
            OnStart2D();
            return;
        }
        ArrayList mStep1Array = (ArrayList)mParkingDemoArrow.mStepArray[mStep - 1];
        if (mStep1Array.Count == 0)
        {
            Debug.LogError("当前节点配置异常:" + (mStep - 1));
        }
        else
        {
            // Going back onto a place-only step puts the car there and hides the arrow.
            if (mStep1Array.Count == 1)
            {
                setPlayerPosition((Transform)mStep1Array[0]);
                mArrowLine.active = false;
                UIDemoLayer.instance.showStep(mStep);
            }
            else
            {
                m_bInActive = false;
                m_bShowLine = true;
                Transform mStepStart = (Transform)mStep1Array[0];
                setPlayerPosition(mStepStart);
				ParkingDemoAction demoAction = mStepStart.GetComponent<ParkingDemoAction>();
                if (demoAction == null)
                {
                    Debug.LogError("缺少ParkingDemoAction");
                }
                else
                {
                    m_bInActive = true;
                    StopForExplain(demoAction);

                }
                Vector3[] vector3s = new Vector3[mStep1Array.Count - 1];
                for (int i = 0; i < vector3s.Length; i++)
                {
                    vector3s[i] = ((Transform)mStep1Array[i + 1]).position;
                    vector3s[i].y = CUBE2D_Y;
                }
                mArrowLine.MakeSpline(vector3s, false);

                mStartIndex = 0;
                mEndIndex = 0;

                UIDemoLayer.instance.showStep(mStep);
            }
        }
    }

    /// <summary>
    /// Shows the overlay chosen by m_ActionType. Normal shows nothing. Line3D draws a distance line
    /// only when m_3DLineBack is set. Line3DGlobal draws a back or front alignment line. Angle
    /// shows the 45 degree marker.
    /// </summary>
    private void StopForExplain(ParkingDemoAction demoAction)
    {
        switch (demoAction.m_ActionType)
        {
            case DemoActionType.Normal:
                break;
            case DemoActionType.Line3D:
                {
                    PlayerCarLines playerCarLines = Player.Instance().PlayerCar.GetComponent<PlayerCarLines>();
                    if (demoAction.m_3DLineBack)
                    {
                        Vector3 pos = playerCarLines.nBackEnd.localPosition;
                        // Moves the end marker along local x from the back start. With m_3DLineDis
                        // = 2.4, it ends up 2 units from the start, and the label reads 2.4m.
                        pos.x = playerCarLines.nBackStart.localPosition.x + demoAction.m_3DLineDis / 1.2f;
                        playerCarLines.nBackEnd.localPosition = pos;

                        m_ParkingDemoLine.showLine(playerCarLines.nBackStart.position, playerCarLines.nBackEnd.position, demoAction.m_3DLineDis, m_DemoCamera);
                    }
                    break;
                }
            case DemoActionType.Line3DGlobal:
                {
                    PlayerCarLines playerCarLines = Player.Instance().PlayerCar.GetComponent<PlayerCarLines>();
                    if (demoAction.m_3DLineBack)
                    {
                        Vector3 pos = playerCarLines.nBackEnd.position;
                        // In both branches, the line's z is taken from nFrontStart.
                        pos.z = playerCarLines.nFrontStart.position.z;
                        pos.x = playerCarLines.nBackStart.position.x - 2.0833333f;
                        playerCarLines.nBackEnd.position = pos;

                        // A distance of 0 makes the label read "0m". ParkingDemoLine.startShowText
                        // replaces that with the localized Alignment text.
                        m_ParkingDemoLine.showLine(playerCarLines.nBackStart.position, playerCarLines.nBackEnd.position, 0, m_DemoCamera);
                    }
                    else
                    {
                        Vector3 pos = playerCarLines.nFrontEnd.position;
                        pos.z = playerCarLines.nFrontStart.position.z;
                        pos.x = playerCarLines.nFrontStart.position.x - 2.0833333f;
                        playerCarLines.nFrontEnd.position = pos;

                        m_ParkingDemoLine.showLine(playerCarLines.nFrontStart.position, playerCarLines.nFrontEnd.position, 0, m_DemoCamera);
                    }
                    break;
                }
            case DemoActionType.Angle:
                {
                    PlayerCarLines playerCarLines = Player.Instance().PlayerCar.GetComponent<PlayerCarLines>();
                    m_ParkingDemoLine.showAngle(playerCarLines.nAngle45, 45, m_DemoCamera);
                    break;
                }
        }
    }

    /*
     * 闪烁
     */
    public void Flicker(GameObject obj,float time)
    {
        // Activates the object, then fades its alpha from 1 to 0 and back again, in a repeating
        // ping-pong over the given time.
        obj.SetActive(true);
		TweenAlpha ta = TweenAlpha.Begin(obj, time, 0f);
		ta.from = 1;
		ta.style = UITweener.Style.PingPong;
    }
	
	/// <summary>
	/// Hides the parking space, then refreshes the 2D step buttons for the current mStep.
	/// </summary>
	public void HideParkingSpace()
	{
        m_ParkingSpace.gameObject.SetActive(false);
        callback_finishThisStep();
	}

    /// <summary>
    /// Takes an index starting at 0. An index out of range is ignored.
    /// </summary>
    public void setPlayerPosition(int index)
    {
        if (index < 0 || index >= mParkingDemoArrow.mStepArray.Count)
        {
            return;
        }
        ArrayList mArray = (ArrayList)mParkingDemoArrow.mStepArray[index];
        setPlayerPosition((Transform)mArray[0]);
    }

    /// <summary>
    /// Copies both position and rotation, so the car matches the node's heading as well as its
    /// place.
    /// </summary>
    public void setPlayerPosition(Transform trans)
    {
        Player.Instance().PlayerCar.position = trans.position;
        Player.Instance().PlayerCar.rotation = trans.rotation;
    }

    /// <summary>
    /// Sets mStep to 0 so that Update stays idle, then switches from the demo camera to the
    /// player's follow camera and starts ParkingDemoObject.
    /// </summary>
    public void changeCamera()
    {
        m_ParkingDemoLine.hideLine();
        mStep = 0;
        m_DemoCamera.gameObject.SetActive(false);
        Player.Instance().SetFollowCameraEnable(true);
        ParkingDemoObject.instance.OnStart();
    }

    public void showWheel()
    {
        UIDemoLayer.instance.OnStart3D();
    }

    /// <summary>
    /// Cancels the pending delayed hide so it cannot fire later during 3D, then runs
    /// HideParkingSpace at once.
    /// </summary>
    public void OnStart3D()
    {
        if (IsInvoking("HideParkingSpace"))
        {
            CancelInvoke("HideParkingSpace");
        }
        HideParkingSpace();
        UIDemoLayer.instance.hideStepMessage();
        UIDemoLayer.instance.m_ButtonStart3D.gameObject.SetActive(false);
        UIDemoLayer.instance.m_ButtonStartTest.gameObject.SetActive(false);

        m_ParkingDemoLine.hideLine();
        m_b3DDemo = true;
        mStep = 0;
        mArrowLine.active = false;

        UIDemoLayer.instance.hide2DStepButtons();

        changeCamera();
        showWheel();
    }
	
	/// <summary>
	/// Moves to the next step and builds its spline at CUBE3D_Y. Unlike the 2D path, it does not
	/// move the car. A step with only one transform is logged as an error. Setting m_bShowLine
	/// makes Update call ParkingDemoObject.callback_StepFront once the arrow is complete.
	/// </summary>
	public void Show3DPathsLine()
	{
        mStep++;
        ArrayList mStep1Array = (ArrayList)mParkingDemoArrow.mStepArray[mStep - 1];
        if (mStep1Array.Count == 0)
        {
            Debug.LogError("当前节点配置异常:" + (mStep - 1));
        }
        else
        {
            if (mStep1Array.Count == 1)
            {
                Debug.LogError("当前节点配置异常:" + (mStep - 1));
            }
            else
            {
                m_bInActive = false;
                Vector3[] vector3s = new Vector3[mStep1Array.Count - 1];
                for (int i = 0; i < vector3s.Length; i++)
                {
                    vector3s[i] = ((Transform)mStep1Array[i + 1]).position;
                    vector3s[i].y = CUBE3D_Y;
                }
                mArrowLine.MakeSpline(vector3s, false);

                mStartIndex = 0;
                mEndIndex = 0;
				m_bShowLine = true;
				m_b3DPathLineEnable = true;
            }
        }
	}
	
	/// <summary>
	/// Stops Update from drawing and hides the arrow. Show3DPathsLine turns drawing back on.
	/// </summary>
	public void Hide3DPathLine()
	{
		m_b3DPathLineEnable = false;
        mArrowLine.active = false;
	}
	
	/// <summary>
	/// Starts true, so the arrow draws in 2D mode without any 3D call.
	/// </summary>
	public bool m_b3DPathLineEnable = true;
}
