/*
 * Drives a vehicle by writing steer, throttle and brake inputs to its EVP.VehicleController each
 * frame. In aiCar mode it steers toward the child of a waypoint parent at currentWpIndex; Update
 * never advances that index itself, other scripts move it through setCurrentWpNum or setAiCarPro.
 * At the end of the route the car loops, destroys itself, or stops, waits goBackTime seconds and
 * is moved back to the first waypoint. In fixedDriver mode it shuttles between two points told
 * apart by their CarBF flag, with goFront choosing the direction. Each frame the "Direction" child
 * is aimed at the target, and its yaw difference from the car becomes the steering.
 */
using System.Collections;
using UnityEngine;

public class AICarController : MonoBehaviour
{
    private EVP.VehicleController currentVehicleController;
    /// <summary>
    /// 汽车要达到的兴趣点集合
    /// </summary>
    public Transform waypoints_Transform;
    /// <summary>
    /// Index into waypoints of the current target; Start sets it from wpBeginIndex.
    /// </summary>
    private int currentWpIndex;
    public int wpBeginIndex = 0;
    /// <summary>
    /// 方向器
    /// </summary>
    public Transform directionMode;
    public float AiCarWaitTime = 0;    //  汽车停留时间(秒)
    public bool b_isLoop = false;
    /// <summary>
    /// Recomputed at the start of every Update from AiCarWaitTime and isBegin, so a value set
    /// through setIsWait lasts only until the next frame.
    /// </summary>
    private bool isWait = false;                  //  汽车在某兴趣点是否等待
    public bool isBegin = true;

    public float goBackTime = 5;             //返回起始点的等待时间

    private bool b_isGoBack = true;             //汽车到达最终点后是否给返回起始点

    private Vector3 reSetPosition;          //重置的位置
    private Quaternion reSetRotation;       //重置的旋转
    /// <summary>
    /// Once true, Update only brakes until the scheduled goBack clears it, so the end-of-route
    /// branch runs Invoke just once per arrival.
    /// </summary>
    private bool isWaitForGoBack = false;         //到达终点后是否进行返回
    /// <summary>
    /// Transforms in child order of waypoints_Transform; filled only in aiCar mode.
    /// </summary>
    private ArrayList waypoints;
    private bool isBeginTemp = true;

    private AISensors m_AISensors;
    public CarMode AICarMode;

    public AutoDriverMode AICarDriverMode;

    /// <summary>
    /// When true, the end-of-route branch runs as if the last waypoint had been passed; goBackStart
    /// clears it.
    /// </summary>
    private bool isGoBack;

    public void setIsWait(bool b)
    {
        isWait = b;
    }

    // Use this for initialization
    void Start()
    {
        currentVehicleController = GetComponent<EVP.VehicleController>();
        m_AISensors = GetComponent<AISensors>();
        if (!directionMode)
        {
            directionMode = gameObject.transform.Find("Direction");
        }
        // Route cars read every child as a waypoint, while fixed drivers read only the front and
        // back points, so waypoints stays empty in fixedDriver mode.
        if (AICarMode == CarMode.aiCar)
        {
            if (!waypoints_Transform)
            {
                waypoints_Transform = GameObject.Find("WayPoints").transform;
                AddWayPointName(waypoints_Transform);
            }
            else
            {
                AddWayPointName(waypoints_Transform);
            }
        }
        else
        {
            if (!waypoints_Transform)
            {
                waypoints_Transform = GameObject.Find("WayPoints").transform;
                setBFPoint(waypoints_Transform);
            }
            else
            {
                setBFPoint(waypoints_Transform);
            }
        }
        reSetPosition = transform.position;
        reSetRotation = transform.rotation;
        isBeginTemp = isBegin;
    }

    // Update is called once per frame
    void Update()
    {
        if (!waypoints_Transform)
        {
            return;
        }
        // A positive AiCarWaitTime counts down by frame time and keeps the car braked. Once it
        // reaches zero, isBegin alone decides whether the car may move.
        if (AiCarWaitTime > 0)
        {
            isWait = true;
            AiCarWaitTime = AiCarWaitTime - Time.deltaTime;
        }
        else
        {
            if (isBegin)
            {
                isWait = false;
            }
            else
            {
                isWait = true;
            }
        }

        if (isWait == true)
        {
            SetCarBrake();
        }
        else
        {
            if (AICarMode == CarMode.aiCar)
            {
                if (isWaitForGoBack == true)
                {
                    SetCarBrake();  //到达最终点后给个返回驾驶刹车
                    return;
                }
                if (AICarDriverMode == AutoDriverMode.Drive)
                {
                    // End of route. A moving car first brakes until its speed falls to 0.2 or
                    // below; only then is it destroyed or sent back.
                    if (currentWpIndex >= waypoints.Count || isGoBack == true)
                    {
                        if (b_isLoop == true)
                        {
                            currentWpIndex = 0;
                        }
                        else
                        {
                            float speed = currentVehicleController.speed;
                            if (speed > 0.2)
                            {
                                SetCarBrake();
                            }
                            else
                            {
                                if (b_isGoBack == false)
                                {
                                    Destroy(gameObject);
                                }
                                else
                                {
                                    isWaitForGoBack = true;
                                    Invoke("goBack", goBackTime);
                                }
                            }

                        }
                        return;
                    }

                    Transform waypoint = (Transform)waypoints[currentWpIndex];
                    if (!waypoint)
                    {
                        Debug.LogWarning("AI汽车的目标点没有找到！  waypoint is null");
                    }

                    directionMode.LookAt(waypoint);

                    var directionOffset = calcDirectionOffset(waypoint);
                    // With maxSteerAngle 35 and an offset of 20, steerInput is 20/35 ≈ 0.57;
                    // offsets of 35 or more saturate to ±1.
                    if (Mathf.Abs(directionOffset) < currentVehicleController.maxSteerAngle)
                    {
                        currentVehicleController.steerInput = directionOffset / currentVehicleController.maxSteerAngle;
                    }
                    else
                    {
                        if (directionOffset > 0)
                        {
                            currentVehicleController.steerInput = 1;
                        }
                        else
                        {
                            currentVehicleController.steerInput = -1;
                        }
                    }

                    // The sensor result takes priority over the throttle, so a detection brakes
                    // the car while steering still follows the waypoint.
                    if (m_AISensors.UpdateSensor() == true)
                    {
                        SetCarBrake();
                    }
                    else
                    {
                        currentVehicleController.brakeInput = 0f;
                        currentVehicleController.throttleInput = 1f;
                    }
                }
                else if (AICarDriverMode == AutoDriverMode.GoBack)
                {
                    // Unlike Drive mode, looping here just resets the index and carries on
                    // steering this frame, and the stop check waits for reverse speed to drop to
                    // -0.2 or above.
                    if (currentWpIndex >= waypoints.Count || isGoBack == true)
                    {
                        if (b_isLoop == true)
                        {
                            currentWpIndex = 0;
                        }
                        else
                        {
                            float speed = currentVehicleController.speed;
                            if (speed < -0.2)
                            {
                                SetCarBrake();
                            }
                            else
                            {
                                if (b_isGoBack == false)
                                {
                                    Destroy(gameObject);
                                }
                                else
                                {
                                    isWaitForGoBack = true;
                                    Invoke("goBack", goBackTime);
                                }
                            }
                            return;
                        }
                    }

                    Transform waypoint = (Transform)waypoints[currentWpIndex];
                    if (!waypoint)
                    {
                        Debug.LogWarning("AI汽车的目标点没有找到！  waypoint is null");
                    }

                    directionMode.LookAt(waypoint);

                    var directionOffset = calcDirectionOffset(waypoint);
                    // Moves the angle so that a target straight behind maps to 0: an offset of 170
                    // becomes -10, giving steerInput 10/maxSteerAngle, and -150 becomes 30. An
                    // offset of exactly 0 stays 0.
                    if (directionOffset < 0)
                    {
                        directionOffset = directionOffset + 180;
                    }
                    else if (directionOffset > 0)
                    {
                        directionOffset = directionOffset - 180;
                    }
                    if (Mathf.Abs(directionOffset) < currentVehicleController.maxSteerAngle)
                    {
                        currentVehicleController.steerInput = -directionOffset / currentVehicleController.maxSteerAngle;
                    }
                    else
                    {
                        if (directionOffset > 0)
                        {
                            currentVehicleController.steerInput = -1;
                        }
                        else
                        {
                            currentVehicleController.steerInput = 1;
                        }
                    }

                    currentVehicleController.brakeInput = 0f;
                    currentVehicleController.throttleInput = -1f;
                }
            }
            else if (AICarMode == CarMode.fixedDriver)
            {
                float speed = currentVehicleController.speed;
                // Below 0.02 in either direction the car counts as stopped, so the brake from the
                // check below is let go once it halts.
                if (Mathf.Abs(speed) < 0.02)
                {
                    currentVehicleController.brakeInput = 0;
                }

                // Moving the wrong way faster than 2 (for example goFront true at speed -3) brakes
                // fully before any steering, so a direction change stops the car before it drives
                // off the other way.
                if ((goFront == true && speed < -2) || (goFront == false && speed > 2))
                {
                    currentVehicleController.brakeInput = 1;
                    currentVehicleController.throttleInput = 0;
                    return;
                }


                Transform waypoint;
                if (goFront == true)
                {
                    waypoint = frontPoint;
                }
                else
                {
                    waypoint = backPoint;
                }

                directionMode.LookAt(waypoint);

                var directionOffset = calcDirectionOffset(waypoint);
                if (goFront == true)
                {
                    currentVehicleController.steerInput = directionOffset / currentVehicleController.maxSteerAngle;
                    currentVehicleController.brakeInput = 0;
                    currentVehicleController.throttleInput = 1f;
                }
                else
                {
                    // The offset is taken from ±180 on its own side, so a point almost straight
                    // behind gives a small correction. Here steerInput is not clamped, so it can go
                    // beyond -1..1 when the rear point is far off the car's rear axis.
                    currentVehicleController.steerInput = ((directionOffset < 0 ? -180 : 180) - directionOffset) / currentVehicleController.maxSteerAngle;
                    currentVehicleController.brakeInput = 0;
                    currentVehicleController.throttleInput = -1f;
                }
            }

        }
    }


    /// <summary>
    /// Used for every stop in this class; it drops the throttle to 0 so the brake is never fighting
    /// it.
    /// </summary>
    private void SetCarBrake()
    {
        currentVehicleController.throttleInput = 0;
        currentVehicleController.brakeInput = 1;
    }

    /// <summary>
    /// Runs through Invoke after goBackTime. The index is set to 1 because goBackStart puts the car
    /// on waypoint 0, facing waypoint 1.
    /// </summary>
    void goBack()
    {
        currentVehicleController.brakeInput = 0;
        currentWpIndex = 1;
        goBackStart();
        isWaitForGoBack = false;
    }

    /// <summary>
    /// 返回起始点位置
    /// </summary>
    void goBackStart()
    {
        // Needs at least two waypoints, since indexes 0 and 1 are read directly.
        Transform waypoint = (Transform)waypoints[0];
        gameObject.transform.position = waypoint.transform.position;

        Transform waypointNext = (Transform)waypoints[1];
        directionMode.LookAt(waypointNext);
        var directionOffset = calcDirectionOffset(waypointNext);
        // Turns the car by its signed yaw difference from the Direction child, which was just
        // aimed at waypoint 1, so the car ends up facing that waypoint.
        gameObject.transform.Rotate(0, directionOffset, 0);

        isGoBack = false;
    }

    //计算方向器与汽车转向的夹角
    float calcDirectionOffset(Transform waypoint)
    {
        // Both forward vectors are world forward expressed in each object's local space and then
        // flattened to XZ, so the result compares only the two yaws. For example, a Direction
        // child yawed 30° right of the car gives carVector (0,1) and directionVector (-0.5,0.866).
        // The cross product is then -0.5, so the result keeps the positive sign: +30.
        Vector3 carDirection = transform.InverseTransformDirection(Vector3.forward);
        Vector3 directionModeDirection = directionMode.InverseTransformDirection(Vector3.forward);

        var carDirectionVector = Vector2.zero;
        carDirectionVector.x = carDirection.x;
        carDirectionVector.y = carDirection.z;

        var directionModeVector = Vector2.zero;
        directionModeVector.x = directionModeDirection.x;
        directionModeVector.y = directionModeDirection.z;

        // Vector2.Angle is unsigned (0 to 180); the cross-product sign below turns it into a
        // signed angle, negative for targets to the left.
        var ret = Vector2.Angle(carDirectionVector, directionModeVector);
        //通过外积来判断两向量方向
        var cross = directionModeVector.x * carDirectionVector.y - carDirectionVector.x * directionModeVector.y;
        if (cross > 0)
        {
            ret = -ret;
        }

        return ret;
    }

    //登记地点
    void AddWayPointName(Transform waypointNode)
    {
        if (!waypointNode)
        {
            Debug.LogError("waypointNode is null!");
            return;
        }

        // Replaces any earlier list, so calling this again rebuilds the route from the current
        // children.
        waypoints = new ArrayList();
        var count = waypointNode.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform child = waypointNode.GetChild(i);
            waypoints.Add(child);
        }

        currentWpIndex = wpBeginIndex;
    }

    /// <summary>
    /// Lets a waypoint trigger move this car to another index, but only when that trigger belongs
    /// to this car's own route.
    /// </summary>
    public void setCurrentWpNum(int num, Transform wayPoint)
    {
        if (IsRoldNode(wayPoint))
        {
            currentWpIndex = num;
        }
    }

    bool IsRoldNode(Transform wayPoint)
    {
        // Linear search by reference over the route list. It needs the list that Start builds in
        // aiCar mode.
        for (var i = 0; i < waypoints.Count; i++)
        {
            Transform waypoint = (Transform)waypoints[i];
            if (waypoint == wayPoint)
            {
                return true;
            }
        }
        return false;
    }

    public void setAICarWaitTime(float waitTime)
    {
        AiCarWaitTime = waitTime;
    }

    public void setIsBegin(bool b)
    {
        isBegin = b;
    }

    /// <summary>
    /// Divides by 3.6, so 36 becomes 10, the km/h to m/s ratio. The limit set depends on the
    /// current mode: the forward limit when driving, the reverse limit otherwise.
    /// </summary>
    public void setAICarSpeed(float speed)
    {
        if (AICarDriverMode == AutoDriverMode.Drive)
        {
            currentVehicleController.maxSpeedForward = speed / 3.6f;
        }
        else
        {
            currentVehicleController.maxSpeedReverse = speed / 3.6f;
        }
    }

    void setCurrentWpNum(int num)
    {
        Debug.Log("num = " + num);
        currentWpIndex = num;
    }

    /// <summary>
    /// Triggers from other routes are ignored. The mode is set before the speed so that
    /// setAICarSpeed writes the limit that matches the new mode.
    /// </summary>
    public void setAiCarPro(float waitTime, float speed, int wayNum, Transform wayPoint, AutoDriverMode aiCarAutoDriverMode )
    {
        if (IsRoldNode(wayPoint))
        {
            AICarDriverMode = aiCarAutoDriverMode;
            setAICarWaitTime(waitTime);
            setCurrentWpNum(wayNum);
            setAICarSpeed(speed);
        }
    }

    private Transform frontPoint;
    private Transform backPoint;
    void setBFPoint(Transform waypointNode)
    {
        if (!waypointNode)
        {
            Debug.LogError("waypointNode is null!");
            return;
        }

        // More than two children only logs an error. Every child is still read, a later child with
        // the same flag replaces an earlier one, and each child needs a CarBF component.
        var count = waypointNode.childCount;
        if (count > 2)
        {
            Debug.LogError("waypointsName child count > 2");
        }
        for (int i = 0; i < count; i++)
        {
            Transform child = waypointNode.GetChild(i);
            CarBF carBFcomponent = child.GetComponent<CarBF>();
            // A child flagged isFront is the back point: reaching it sends the car forward again.
            if (carBFcomponent.isFront)
            {
                backPoint = child;
            }
            else
            {
                frontPoint = child;
            }
        }
    }
    /// <summary>
    /// Set from outside through SetGoFront; it picks frontPoint with forward throttle when true and
    /// backPoint with reverse throttle when false.
    /// </summary>
    bool goFront = true;

    public void SetGoFront(bool b)
    {
        goFront = b;
    }

    public void SetAutoDriverMode(AutoDriverMode driverMode)
    {
        AICarDriverMode = driverMode;
    }
}
