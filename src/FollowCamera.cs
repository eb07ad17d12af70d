/*
 * Places the player camera in one of several views and drives them from touch gestures. Free and
 * fixed-angle views orbit CurrentTarget at a distance. The in-car view hangs from a set point and
 * lets the player look around, and the ground and elevator views look at the target from a fixed
 * spot. EasyTouch swipes and pinches change the orbit or look angles and the zoom, unless the
 * finger belongs to an on-screen driving control. Each fixed step recentres the in-car look,
 * checks for a landing, runs the shake, then positions the camera, pulling the orbit in front of
 * obstacles found by line casts.
 */
using System;

using UnityEngine;



public class FollowCamera : MonoBehaviour
{

    public Transform CurrentTarget;
    private Transform CarInCameraPos;
    public float Distance
    {
        get { return distance; }
        set { distance = value; }
    }
    /// <summary>
    /// Setting the view also sets the near clip plane: 0.1 inside the car, where the interior is
    /// close to the lens, and 0.3 otherwise. Direct writes to viewState skip this.
    /// </summary>
    public ViewState CameraViewState
    {
        get { return viewState; }
        set
        {
            // set state 
            if(value == ViewState.CARIN)
            {
                m_Camera.nearClipPlane = 0.1f;
            }
            else
            {
                m_Camera.nearClipPlane = 0.3f;
            }
            viewState = value;
        }
    }

    public void SetCarInPoint(Transform carinPoint)
    {
        CarInCameraPos = carinPoint;
    }

    public Camera Camera
    {
        get { return m_Camera; }
    }

    private Camera m_Camera;


    //limit camera vertical
    public float yMinLimit;


    public float distance = 15.0f;
    public float yMaxLimit = 85;
    public float distMinLimit = 10;
    public float distMaxLimit = 40;


    //dampings
    public float distDamping = 4.0f;
    public float rotationDamping = 3.0f;


    /// <summary>
    /// These are orbit offsets in degrees for the free views. rotationX is yaw added to the
    /// target's heading; rotationY is pitch, limited by yMinLimit and yMaxLimit.
    /// </summary>
    public float rotationX;
    public float rotationY;
    public float rotationZ;

    /// <summary>
    /// These are in-car look angles relative to the car-in point: carInX is yaw and carInY is
    /// pitch.
    /// </summary>
    public float carInX;
    public float carInY;
    public float carInZ;


    /// <summary>
    /// True while a swipe that started in car view is held; while set, FirstUpdate does not
    /// recentre the look.
    /// </summary>
    private bool carInSwipping;

    private ViewState viewState = ViewState.FREE;
    private ViewState lastState;
    //temp 
    public float distanceTemp;
    public bool useRay = true;
    public LayerMask isChackColliders;  //default , retract, ground 

    public float offRoadDis = 5f;
    public float onRoadDis = 7f;

    private Transform GroundCameraPos;  //Link Control Ground

    /// <summary>
    /// This is the distance actually used this step; distance is only the goal it eases or is
    /// pulled toward.
    /// </summary>
    private float dist;

    /// <summary>
    /// Orbit angles are saved here when entering ground or car view and restored on leaving.
    /// </summary>
    private float tempRX;
    private float tempRY;

    /// <summary>
    /// These are the driving controls whose fingers and drag states keep camera gestures from
    /// taking their touches. SetControllers must fill them before any gesture arrives, since every
    /// gesture handler reads them.
    /// </summary>
    public HandDragTurn steerButton;
    public MyCarWheel myCarWheel;
    public MyCarBrake myCarBrake;
    public MyCarGear myCarGear;
    public MyCarPadel myCarPadel;
    public HandDrag handDrag;
    public HandDrag moveDrag;

    public void SetControllers(Transform controllers)
    {
        steerButton = controllers.Find("MyCarSteerButton").GetComponent<HandDragTurn>();
        myCarWheel = controllers.Find("MyCarWheel").GetComponent<MyCarWheel>();
        myCarBrake = controllers.Find("MyCarBrake").GetComponent<MyCarBrake>();
        myCarGear = controllers.Find("MyCarGear").GetComponent<MyCarGear>();
        myCarPadel = controllers.Find("MyCarPadel").GetComponent<MyCarPadel>();
        handDrag = controllers.Find("FlyHand").GetComponent<HandDrag>();
        moveDrag = controllers.Find("MoveHand").GetComponent<HandDrag>();
    }

    /// <summary>
    /// The finger driving the current swipe, or -1 when there is none. ptCache is its last
    /// position, used for per-event deltas.
    /// </summary>
    private int fIndex = -1;
    private Vector2 ptCache;

    public void AddMaskLayer(int index)
    {
        // index is a bit mask, not a layer number: pass 1 << 8 to show layer 8, because passing 8
        // would touch layer 3.
        m_Camera.cullingMask = m_Camera.cullingMask | index;
    }

    public void SubMaskLayer(int index)
    {
        m_Camera.cullingMask = m_Camera.cullingMask & ~index;
    }

    private void Awake()
    {
        // The camera is fetched in Awake so the view setter and mask methods work when other
        // objects call them from their own Start.
        m_Camera = GetComponent<Camera>();
    }


    // Use this for initialization
    private void Start()
    {
        // Both distances start at the goal so the first frames don't zoom in from 0.
        dist = distance;
        distanceTemp = distance;

        // This overrides the inspector mask with three named layers. A name that doesn't exist
        // gives -1, and 1 << -1 sets bit 31.
        isChackColliders = (1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Retract") |
    1 << LayerMask.NameToLayer("Ground"));
    }

    public void SetCarOutState()
    {
        // Only restores and snaps the orbit; the caller sets the view itself.
        if (viewState == ViewState.Ground || viewState == ViewState.CARIN)
        {
            rotationX = tempRX;
            rotationY = tempRY;
            HardSetPositionRotation();
        }
    }

    #region  Event Function



    public void ChangeCameraDis()
    {
        // Runs every fixed step from FirstUpdate and fires on the first grounded step while
        // bOnRoad is false. bOnRoad must be cleared from outside for it to fire again.
        if (Player.Instance().IsGrounded() && !bOnRoad)
        {
            bOnRoad = true;
            SoundControl.instance.PlaySound(SoundEnum.TireImpact);
            ShakeCamera();
            Distance = onRoadDis;
        }
    }

    public bool bOnRoad = true;

    #region Gesture Register  

    /// <summary>
    /// Handlers are added on enable and removed on both disable and destroy; removing a handler
    /// that isn't attached does nothing.
    /// </summary>
    private void OnEnable()
    {
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
    }


    private void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    /// <summary>
    /// Unsubscribe events
    /// </summary>
    void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
    }

    private void On_SwipeStart(Gesture gesture)
    {
        if (gesture == null)
            return;

        // Touches on any driving control never start a camera swipe.
        if (gesture.fingerIndex == myCarWheel.wheelIndex ||
            gesture.fingerIndex == myCarGear.gearFingerIndex ||
            gesture.fingerIndex == myCarBrake.brakeFingerIndex ||
            gesture.fingerIndex == myCarPadel.padelFingerIndex ||
            gesture.fingerIndex == steerButton.FingerIndex ||
            gesture.fingerIndex == handDrag.FingerIndex ||
            gesture.fingerIndex == moveDrag.FingerIndex
            )
        {
            return;
        }
        if (CameraViewState == ViewState.CARIN)
        {
            carInSwipping = true;
        }
        else
        {
            carInSwipping = false;
        }
        fIndex = gesture.fingerIndex;
        ptCache = gesture.position;
    }

    private void On_Swipe(Gesture gesture)
    {
        if (gesture == null)
            return;

        if (gesture.fingerIndex != fIndex)
        {
            return;
        }
        else
        {
            // Two touches with no control being dragged are a pinch and are left to the pinch
            // handlers. With one finger on a control, the other finger may still swipe.
            if (gesture.touchCount == 2)
            {
                if (!(myCarWheel.isDraged ||
                 myCarGear.isDraged || myCarBrake.isDraged ||
                 myCarPadel.isDraged || steerButton.isDraged ||
                 handDrag.isDraged || moveDrag.isDraged))
                    return;
            }
        }

        if (fIndex == gesture.fingerIndex)
        {
            // Movement is 0.3° per pixel since the last event: 100 px to the right adds 30° of
            // yaw. Upward movement subtracts from the pitch.
            float x = (gesture.position.x - ptCache.x) * 0.3f;
            float y = (gesture.position.y - ptCache.y) * 0.3f;
            if (CameraViewState == ViewState.FREE)
            {
                rotationX += x;
                rotationY -= y;
                carInSwipping = false;
            }
            else if (CameraViewState == ViewState.CARIN)
            {
                carInX += x;
                carInY -= y;
                carInSwipping = true;
            }
            else
            {
                // A swipe in the ground, elevator or a fixed-angle view switches to the free view.
                CameraViewState = ViewState.FREE;
            }
            ptCache = gesture.position;
        }
    }
    public void SetGroundPos(Transform pos)
    {
        GroundCameraPos = pos;
        transform.parent = GroundCameraPos;
        transform.localPosition = Vector3.zero;

        // lastState keeps the view to return to in OverGroundState. The field is written directly,
        // so the near clip plane keeps its previous value.
        lastState = viewState;
        viewState = ViewState.Ground;
        if (viewState != ViewState.CARIN)
        {
            tempRX = rotationX;
            tempRY = rotationY;
        }
    }

    /// <summary>
    /// go out form ground state
    /// </summary>
    public void OverGroundState()
    {
        // Going back to car view re-enters it fully; any other view restores the saved orbit and
        // snaps to it.
        viewState = lastState;
        if (viewState == ViewState.CARIN)
        {
            SetCarInState();
        }
        else
        {
            rotationX = tempRX;
            rotationY = tempRY;
            HardSetPositionRotation();
        }
    }


    private void On_SwipeEnd(Gesture gesture)
    {
        if (gesture == null)
            return;
        // Clearing fIndex makes On_Swipe ignore every finger until a new swipe starts.
        fIndex = -1;
        carInSwipping = false;
    }

    private void On_TouchUp(Gesture gesture)
    {
        if (gesture.fingerIndex == fIndex)
            fIndex = -1;
    }

    private void On_PinchIn(Gesture gesture)
    {
        if (gesture == null)
            return;

        if (CameraViewState == ViewState.FREE)
        {
            if (gesture.touchCount == 2)
            {
                if (!(myCarWheel.isDraged ||
                 myCarGear.isDraged || myCarBrake.isDraged ||
                 myCarPadel.isDraged || steerButton.isDraged ||
                 handDrag.isDraged || moveDrag.isDraged))
                {
                    // Pinching in moves the camera out by deltaPinch scaled by frame time, e.g. 50
                    // × 0.02 = 1 unit, capped at distMaxLimit.
                    float t3 = Time.deltaTime * gesture.deltaPinch;
                    if ((distance += t3) >= distMaxLimit)
                    {
                        distance = distMaxLimit;
                    }
                }
            }
        }
        else if (CameraViewState != ViewState.CARIN)
        {
            // Pinches in the ground, elevator or fixed-angle views switch to free view; in car
            // view they do nothing.
            CameraViewState = ViewState.FREE;
        }
    }


    private void On_PinchOut(Gesture gesture)
    {
        if (gesture == null)
            return;

        if (CameraViewState == ViewState.FREE)
        {
            if (gesture.touchCount == 2)
            {
                if (!(myCarWheel.isDraged ||
                 myCarGear.isDraged || myCarBrake.isDraged ||
                 myCarPadel.isDraged || steerButton.isDraged ||
                 handDrag.isDraged || moveDrag.isDraged))
                {
                    float t3 = Time.deltaTime * gesture.deltaPinch;
                    // Pinching out moves the camera in, floored at distMinLimit.
                    if ((distance -= t3) <= distMinLimit)
                    {
                        distance = distMinLimit;
                    }
                }
            }
        }
        else if (CameraViewState != ViewState.CARIN)
        {
            CameraViewState = ViewState.FREE;
        }
    }



    #endregion
    #endregion
    /// <summary>
    /// This flag is static, so one shake flag is shared by every FollowCamera.
    /// </summary>
    public static bool isshakeCamera = false;
    void OnGUI()
    {
    }

    public void ShakeCamera()
    {
        InitShake();
        isshakeCamera = true;
    }
    public void InitShake()
    {
        // Also ends a shake: the viewport returns to full screen and the flag clears, which is why
        // ShakeCamera sets the flag only after calling this.
        m_Camera.rect = new Rect(0f, 0f, 1f, 1f);
        isshakeCamera = false;
        shakeTime = 0.5f;
        frameTime = 0.03f;
        shakeDelta = 0.01f;
    }
    private float shakeTime = 0f;
    private float frameTime = 0.05f;
    private float shakeDelta = 0.01f;
    private float pos = -1F;
    private void FirstUpdate()
    {
        if (CameraViewState == ViewState.CARIN && !carInSwipping)
        {
            // A released in-car look eases back to centre, 20% of the way each step: 30° becomes
            // 24°, then 19.2°.
            carInX = Mathf.Lerp(carInX, 0f, 0.2f);
            carInY = Mathf.Lerp(carInY, 0f, 0.2f);
        }
        ChangeCameraDis();
        if (isshakeCamera)
        {
            if (shakeTime > 0)
            {
                shakeTime -= Time.deltaTime;
                if (shakeTime <= 0)
                {
                    InitShake();
                }
                else
                {
                    // pos lies in [-1, 1], and x and y get the same offset, so the viewport
                    // jitters along a diagonal by up to 0.01 of the screen.
                    pos = -1 + 2 * UnityEngine.Random.value;
                    m_Camera.rect = new Rect(shakeDelta * pos, shakeDelta * pos, 1f, 1f);
                }
            }
        }
    }

    public void SetCarInState()
    {
        transform.parent = CarInCameraPos;
        transform.localPosition = Vector3.zero;
        // Going through the property drops the near clip plane to 0.1.
        CameraViewState = ViewState.CARIN;
        if (CameraViewState != ViewState.Ground)
        {
            // Saves the orbit to restore later and starts the look straight ahead.
            tempRX = rotationX;
            tempRY = rotationY;
            carInX = 0;
            carInY = 0;
            HardSetCarInPosRot();
        }
    }

    public void HardSetCarInPosRot()
    {
        // Snaps to the look angles with no damping; roll is dropped.
        currentRotationAngleY = carInX;
        currentRotationAngleX = carInY;
        currentRotationAngleZ = Mathf.LerpAngle(currentRotationAngleZ, wantedRotationAngleZ, rotationDamping * 2 * Time.deltaTime);

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
    }


    private float wantedRotationAngleX;
    private float wantedRotationAngleY;
    private float wantedRotationAngleZ;

    private float currentRotationAngleX;
    private float currentRotationAngleY;
    private float currentRotationAngleZ;







    private void FixedUpdate()
    {
        
        // This runs before the target check, so recentring, landing checks and shake continue even
        // with no target.
        FirstUpdate();

        if (!(CurrentTarget))
        {
            Debug.Log("CurrentTarget is null~~~!");
            return;
        }
        switch (CameraViewState)
        {
            case ViewState.CARIN:
                {
                    if (CarInCameraPos)
                    {
                        // Reparenting is also done here when needed, resetting the look so the
                        // view doesn't inherit an old rotation.
                        if (transform.parent != CarInCameraPos)
                        {
                            transform.parent = CarInCameraPos;
                            transform.localPosition = Vector3.zero;
                            transform.localRotation = Quaternion.Euler(0, 0, 0);
                            carInX = 0;
                            carInY = 0;
                        }


                        carInX = MathTools.ClampAngle(carInX, -30, 30);
                        carInY = MathTools.ClampAngle(carInY, -30, 30);

                        wantedRotationAngleY = carInX;
                        wantedRotationAngleX = carInY;

                        currentRotationAngleY = transform.localRotation.eulerAngles.y;
                        currentRotationAngleX = transform.localRotation.eulerAngles.x;

                        // Each step closes rotationDamping × step time of the gap: 3 × 0.02 = 6%.
                        // Inside FixedUpdate, Time.deltaTime returns the fixed step.
                        currentRotationAngleY = Mathf.LerpAngle(currentRotationAngleY, wantedRotationAngleY, rotationDamping * Time.deltaTime);
                        currentRotationAngleX = Mathf.LerpAngle(currentRotationAngleX, wantedRotationAngleX, rotationDamping * Time.deltaTime);
                        currentRotationAngleZ = Mathf.LerpAngle(currentRotationAngleZ, wantedRotationAngleZ, rotationDamping * 2 * Time.deltaTime);

                        transform.localPosition = Vector3.zero;
                        transform.localRotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
                    }
                    break;
                }
            case ViewState.Ground:
                {
                    if (GroundCameraPos)
                    {
                        // The camera stays where the ground point puts it and only turns toward
                        // the target.
                        transform.LookAt(CurrentTarget);
                    }
                    break;
                }

            case ViewState.ElevatorStop:
                {
                    // setElevatorStop set the position once; here the camera only turns.
                    transform.LookAt(CurrentTarget);
                    break;
                }

            case ViewState.FREE:
            case ViewState.FORWARD:
            case ViewState.REAR:
            case ViewState.LEFT:
            case ViewState.RIGHT:
            case ViewState.TOP:
            default:
                {
                    // Orbit views are unparented so they move in world space.
                    if (transform.parent != null)
                    {
                        transform.parent = null;
                    }

                    rotationX = MathTools.ClampAngle(rotationX, -180, 180);
                    rotationY = MathTools.ClampAngle(rotationY, yMinLimit, yMaxLimit);


                    // Yaw follows the target's heading plus the player's offset, so the orbit
                    // turns with the car.
                    wantedRotationAngleY = CurrentTarget.eulerAngles.y + rotationX;
                    wantedRotationAngleX = rotationY;

                    currentRotationAngleY = transform.eulerAngles.y;
                    currentRotationAngleX = transform.eulerAngles.x;

                    currentRotationAngleY = Mathf.LerpAngle(currentRotationAngleY, wantedRotationAngleY, rotationDamping * Time.deltaTime);
                    currentRotationAngleX = Mathf.LerpAngle(currentRotationAngleX, wantedRotationAngleX, rotationDamping * Time.deltaTime);

                    transform.rotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
                    // The camera is first placed with last step's distance so the line casts use
                    // this step's rotation; dist is then updated and the camera placed again. With
                    // pitch 20° and dist 15, it sits 14.1 behind and 5.13 above the target.
                    transform.position = transform.rotation * new Vector3(0, 0, -dist) + CurrentTarget.position;

                    if (useRay)
                    {
                        RayCastSomeThing();
                    }
                    else
                    {
                        // Without line casts, the distance simply eases toward the clamped goal.
                        distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
                        dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);
                    }
                    transform.rotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);


                    transform.position = transform.rotation * new Vector3(0, 0, -dist) + CurrentTarget.position;
                    break;
                }
        }

    }


    /// <summary>
    /// Uses the same placement as the free view, but the angles go straight to their targets for an
    /// instant cut. The distance still updates by only one step.
    /// </summary>
    public void HardSetPositionRotation()
    {

        Debug.Log("HardSetPositionRotation = = = = = = = = = ");
        rotationX = MathTools.ClampAngle(rotationX, -180, 180);
        rotationY = MathTools.ClampAngle(rotationY, yMinLimit, yMaxLimit);

        wantedRotationAngleY = CurrentTarget.eulerAngles.y + rotationX;
        wantedRotationAngleX = rotationY;

        currentRotationAngleY = wantedRotationAngleY;
        currentRotationAngleX = wantedRotationAngleX;

        transform.rotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
        transform.position = transform.rotation * new Vector3(0, 0, -dist) + CurrentTarget.position;

        if (useRay)
        {
            RayCastSomeThing();
        }
        else
        {
            distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
            dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);
        }
        transform.rotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);


        transform.position = transform.rotation * new Vector3(0, 0, -dist) + CurrentTarget.position;
    }





    public void SetCurrentTarget(Transform target)
    {
        CurrentTarget = target;
    }


    #region Physics Function


    private void RayCastSomeThing()
    {
        if (m_Camera)
        {
            float x;
            float VPWP1, VPWP2, VPWP3, VPWP4, VPWP5;
            // Lines are cast from the target toward the four near-plane corners and the centre, so
            // the whole near plane, not just its middle, stays clear. x ends up as the nearest
            // hit.
            Vector3 nVPWP = m_Camera.ViewportToWorldPoint(new Vector3(0, 0, m_Camera.nearClipPlane));
            VPWP1 = LineHit(nVPWP);
            nVPWP = m_Camera.ViewportToWorldPoint(new Vector3(0, 1, m_Camera.nearClipPlane));
            VPWP2 = LineHit(nVPWP);
            nVPWP = m_Camera.ViewportToWorldPoint(new Vector3(1, 1, m_Camera.nearClipPlane));
            VPWP3 = LineHit(nVPWP);
            nVPWP = m_Camera.ViewportToWorldPoint(new Vector3(1, 0, m_Camera.nearClipPlane));
            VPWP4 = LineHit(nVPWP);
            nVPWP = m_Camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, m_Camera.nearClipPlane));
            VPWP5 = LineHit(nVPWP);
            if (VPWP1 < VPWP2)
            {
                x = VPWP1;
            }
            else
            {
                x = VPWP2;
            }
            if (VPWP3 < x)
            {
                x = VPWP3;
            }
            if (VPWP4 < x)
            {
                x = VPWP4;
            }
            if (VPWP5 < x)
            {
                x = VPWP5;
            }
            distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
            // The distance eases back out toward the goal but jumps in at once when a hit is
            // nearer: a goal of 15 and a wall 8 away give dist 7.95.
            distanceTemp = Mathf.Lerp(distanceTemp, distance, distDamping * Time.deltaTime);
            if (x < distanceTemp)
            {
                distanceTemp = x - 0.05f;
            }

            dist = distanceTemp;
        }
    }



    private float LineHit(Vector3 po)
    {
        Vector3 targetPos;
        Vector3 disPos;
        Vector3 min = new Vector3(0, 1, 0);
        targetPos = CurrentTarget.position + min;
        // This is the direction from the near-plane point to the point 1 above the target. The end
        // point goes distMaxLimit the other way, past the camera.
        disPos = (CurrentTarget.position + min - po).normalized;
        targetPos -= distMaxLimit * disPos;
		Debug.DrawLine(CurrentTarget.position + min, targetPos, Color.blue);
        RaycastHit tH;
        float temp;
        if (Physics.Linecast(CurrentTarget.position + min, targetPos, out tH, isChackColliders))
        {
            temp = Vector3.Distance(CurrentTarget.position + min, tH.point);
        }
        else
        {
            // A miss returns a value above any clamped goal, so it never pulls the camera in.
            temp = distance + 100;
        }
        return temp;
    }
    #endregion


    public void setElevatorStop()
    {
        CameraViewState = ViewState.ElevatorStop;
        // GameObject.Find returns null when no active object has that name, and reading .transform
        // from it then throws.
        Transform elevator = GameObject.Find("ElevatorCameraPos").transform;
        transform.position = elevator.position;

    }
}
