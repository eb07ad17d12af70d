/*
 * Flies a helicopter from keyboard keys each physics step by moving its Transform directly.
 * CurEngineForce, kept between 0 and 1100, works as a throttle gauge: movement only happens above
 * 30% of the maximum, and climb, hover and descent input raise or lower it. Movement, strafe,
 * climb and yaw are each smoothed exponentially toward the input. OnLevelUp turns each step into a
 * pure drain of the force.
 */
using UnityEngine;

public class HeliPhysics : MonoBehaviour
{
    public enum HeliState
    {
        Normal,
        Damaged
    }

	public float bankMaxF = 20;
	public float bankMaxS = 45;
	public float topSpeed = 10;
	public float downSpeed = -0.2f;

    public float horizontalMove = 0;
    public float beforeAndAfterMove = 0;
    public float upAndDown = 0;
    private float tempUpDown;
    public float horizontalRotate = 0;
    private float rot = 0;

    private float forw = 0;
    private float alti = 0;
    private float side = 0;

    float maxX, minX, maxZ, minZ, maxY;
    GameObject _NguiObject;
    public HeliState heliState = HeliState.Normal;

    public float CurEngineForce = 0f;
    float MaxEngineForce = 1100f;
    float doTime = 1f;

    float _angVelocityBoost = 0;

    float _forceToTakeOff;
    bool _takeOff;	// Have we take off ?

    Vector3 _lastPos;


    private void Awake()
    {

    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Must be called after heliState is set; it only sets the Damaged descent rate to -0.1.
    /// </summary>
    public void Init()
    {
        if (heliState == HeliState.Damaged)
        {
            downSpeed = -0.1f;
        }
    }

    float engineMotor;
    void FixedUpdate()
    {
        // After OnLevelUp the force drains at 165 per second (1100 reaches 0 in about 6.7 s), and
        // input and movement are skipped.
        if (isLevelUp)
        {
            if (CurEngineForce - Time.deltaTime * (MaxEngineForce * 0.15f) >= 0)
            {
                CurEngineForce -= Time.deltaTime * (MaxEngineForce * 0.15f);
            }
            else
            {
                CurEngineForce = 0;
            }
            return;
        }

        _forceToTakeOff = MaxEngineForce * 0.3f;
        // Airborne is decided from the force left by the previous step, before this step's input
        // changes it; the threshold is 330.
        _takeOff = CurEngineForce > _forceToTakeOff;
        CurEngineForce -= Time.deltaTime * 0.6f;

        if (Input.GetKey(KeyCode.J))
        {
            horizontalRotate = -1;
        }
        else
        	if (Input.GetKey(KeyCode.L))
        {
            horizontalRotate = 1;
        }
        // With neither key held the axis is zero, also when the key-up fell in a frame without a
        // physics step.
        if (!Input.GetKey(KeyCode.J) && !Input.GetKey(KeyCode.L))
        {
            horizontalRotate = 0;
        }

        if (Input.GetKey(KeyCode.I))
        {
            beforeAndAfterMove = 1;
        }
        else
        	if (Input.GetKey(KeyCode.K))
        {
            beforeAndAfterMove = -1;
        }
        if (!Input.GetKey(KeyCode.I) && !Input.GetKey(KeyCode.K))
        {
            beforeAndAfterMove = 0;
        }

        if (Input.GetKey(KeyCode.A))
        {
            horizontalMove = -1;
        }
        else
        	if (Input.GetKey(KeyCode.D))
        {
            horizontalMove = 1;
        }
        if (!Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D))
        {
            horizontalMove = 0;
        }

        if (Input.GetKey(KeyCode.W))
        {
            upAndDown = 1;
        }
        else
        	if (Input.GetKey(KeyCode.S))
        {
            upAndDown = -1;
        }
        if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S))
        {
            upAndDown = 0;
        }

        // Runs before the Damaged override, so a downSpeed of -0.2 or -0.1 is not zeroed by this
        // 0.1 dead zone.
        if (Mathf.Abs(upAndDown) < 0.1f)
        {
            upAndDown = 0;
        }

        // A damaged heli ignores W and S and always descends at downSpeed.
        if (heliState == HeliState.Damaged)
        {
            upAndDown = downSpeed;
        }

        // Hovering while airborne pushes the force up at 1650 per second, about 33 per 0.02 s
        // step; the clamp below caps it at 1100.
        if (upAndDown == 0 && _takeOff)
        {
            if (CurEngineForce <= MaxEngineForce * 1.5f)
            {
                CurEngineForce += (Time.deltaTime) * (MaxEngineForce * 1.5f);
            }
            else
            {
                CurEngineForce -= (Time.deltaTime) * (MaxEngineForce * 1.5f);
            }
        }
        if (upAndDown > 0)
        {
            // Climbing adds 935 per second times the input, e.g. 18.7 per 0.02 s step at full W;
            // this is how the force first passes 330 from the ground.
            CurEngineForce += Time.deltaTime * (MaxEngineForce * 0.85f) * Mathf.Abs(upAndDown);
            up_Tmp += Time.deltaTime;
            down_Tmp = 0;
            if (up_Tmp >= doTime)
            {
                Debug.Log("Move Up Call UI ~~~!!!");
                up_Tmp = 0;
            }
        }
        else
        	if (upAndDown < 0)
        {
            CurEngineForce -= Time.deltaTime * (MaxEngineForce * 0.15f) * Mathf.Abs(upAndDown);
            // Airborne, descending never drops the force below 70% of the maximum (770). This keeps
            // it above the 330 take-off threshold, so descending alone never grounds the heli.
            if (_takeOff && CurEngineForce < (MaxEngineForce * 0.7f))
            {
                CurEngineForce = MaxEngineForce * 0.7f;
            }

            up_Tmp = 0;
            down_Tmp += Time.deltaTime;
            if (down_Tmp > doTime)
            {
                down_Tmp = 0;
            }
        }
        else
        {

        }

        if (beforeAndAfterMove > 0)
        {
            before_Tmp += Time.deltaTime;
            after_Tmp = 0;
            if (before_Tmp > doTime)
            {
                before_Tmp = 0;
            }
        }
        else
        	if (beforeAndAfterMove < 0)
        {
            before_Tmp = 0;
            after_Tmp += Time.deltaTime;
            if (after_Tmp > doTime)
            {
                after_Tmp = 0;
            }
        }


        if (horizontalRotate > 0)
        {
            roLeft_Tmp = 0;
            roRight_Tmp += Time.deltaTime;
            if (roRight_Tmp > doTime)
            {

            }
        }
        else if (horizontalRotate < 0)
        {
            roLeft_Tmp += Time.deltaTime;
            roRight_Tmp = 0;
            if (roLeft_Tmp > doTime)
            {

            }
        }
        else
        {

        }

        if (CurEngineForce <= 0)
        {
            CurEngineForce = 0;
        }
        if (CurEngineForce >= MaxEngineForce)
        {
            CurEngineForce = MaxEngineForce;
        }

        // Zeroes pitch and roll every step, keeping only the yaw, so the heli is always level.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        if (_takeOff)
        {
            forw = forw * 0.992f + beforeAndAfterMove * 0.008f;
            side = side * 0.99f + horizontalMove * 0.01f;

            transform.Translate(0, 0, forw * (topSpeed * 0.05f));
            transform.Translate(side * (topSpeed * 0.05f), 0, 0);

            if (upAndDown > 0)
            {

                tempUpDown = 0.5f * upAndDown;
                // Climbing switches the Rigidbody to kinematic, so from then on physics no longer
                // moves it and height comes only from Translate.
                GetComponent<Rigidbody>().isKinematic = true;

            }
            else if (upAndDown < 0)
            {
                tempUpDown = 0.5f * upAndDown;
            }
            else
            {
                tempUpDown = 0;
            }

            // alti moves 2% per step toward the vertical target, reduced by forward speed: at forw
            // 1 and full climb the target is 0.5 × (1 − 0.8) = 0.1.
            alti = alti * 0.98f + (tempUpDown + (-Mathf.Abs(forw) * 0.8f * tempUpDown)) * 0.02f;
            transform.Translate(0, alti, 0);

            // rot moves 10% per step toward the input and is applied as degrees of yaw per step,
            // approaching 1° per step at full J or L.
            rot = rot * 0.9f + horizontalRotate * 0.1f;
            transform.Rotate(0, rot, 0);
        }
    }

    private float Interpolate(float from, float to, float factor)
    {
        return Mathf.LerpAngle(from, to, factor * Time.deltaTime);
    }

    public float GetEngineForceValue()
    {
        return CurEngineForce / MaxEngineForce;
    }


    bool isLevelUp;

    /// <summary>
    /// Nothing in this class clears the flag, so after this call every physics step only drains the
    /// force.
    /// </summary>
    public void OnLevelUp()
    {
        isLevelUp = true;
    }



    Vector3 nVec;
    float nDistanc;

    float up_Tmp;
    float down_Tmp;
    float before_Tmp;
    float after_Tmp;
    float roLeft_Tmp;
    float roRight_Tmp;
}
