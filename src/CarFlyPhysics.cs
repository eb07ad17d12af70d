/*
 * Flies an invisible body that a car hangs from by a hinge joint. Each physics step it reads fly,
 * throttle and steer input, eases three smoothed values toward them, and moves and turns its own
 * transform directly. Once SetPlayerCar has linked the car's Rigidbody, it also sets the hinge
 * limits to a bank angle taken from the turn's centripetal force. Start hides the body's renderer.
 */
using UnityEngine;

public class CarFlyPhysics : MonoBehaviour
{
    private HingeJoint hingeJoint;

    public Transform PlayerCar;

    private JointLimits jointLimits;


    public Rigidbody playerCarRigidBody;

    public Vector3 vec;


    private float rot;
    private float forw;
    private float alti;


    private float beforeAndAfterMove;
    private float horizontalRotate;
    private float upAndDown;


    private float tempUpDown;

    public float topSpeed = 10.0f;
    private float forwardSpeed;


    public Rigidbody rigidBody;

    public float angle;
    public float horizontalForce;

    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
        hingeJoint = GetComponent<HingeJoint>();
        GetComponent<Renderer>().enabled = false;
        SetCurrentProperties();
    }

    private void FixedUpdate()
    {
        // Order matters: ComputeMove uses this step's input, and the hinge math uses the
        // forwardSpeed and rot that ComputeMove has just set.
        GetInputInfo();
        ComputeMove();
        AddForce();
    }

    private void GetInputInfo()
    {
        upAndDown = TouchUIManager.Instance().GetFlyInput();
        beforeAndAfterMove = TouchUIManager.Instance().GetThrolleInput();
        horizontalRotate = TouchUIManager.Instance().GetSteerInput();
    }


    private void ComputeMove()
    {
        float tempBrake = 0f;
        float delta = 0.03f;
        // Reverse throttle brakes instead of driving. The drive is zeroed and the decay factor
        // shrinks: input -1 gives 0.992 - 0.03 = 0.962 per step.
        if (TouchUIManager.Instance().GetThrolleInput() < 0)
        {
            beforeAndAfterMove = 0;
            tempBrake = delta * TouchUIManager.Instance().GetThrolleInput();
        }
        // This is exponential easing whose steady value equals the throttle, since 0.008 / (1 -
        // 0.992) = 1. At forw 1 and topSpeed 10, forwardSpeed is 0.5 units per step along local z.
        forw = forw * (0.992f + tempBrake) + beforeAndAfterMove * 0.008f;
        forwardSpeed = forw * (topSpeed * 0.05f);
        transform.Translate(0, 0, forwardSpeed);

        tempUpDown = 0.5f * upAndDown;
        // Steady alti is 0.5 * fly * (1 - 0.8 * |forw|). Fly input 1 climbs 0.5 units per step
        // when standing still, but only 0.1 at full forward speed.
        alti = alti * 0.98f + (tempUpDown + tempUpDown * -Mathf.Abs(forw) * 0.8f) * 0.02f;
        transform.Translate(0, alti, 0);

        // Steady rot equals the steer input in degrees per step, and 10% of the gap closes each
        // step.
        rot = rot * 0.9f + horizontalRotate * 0.1f;
        transform.Rotate(0, rot, 0);
    }

    private void AddForce()
    {
        if (!playerCarRigidBody)
        {
            return;
        }
        else
        {
            ComputAngle();
        }
    }

    private void ComputAngle()
    {
        // Per-step amounts become per-second. With fixedDeltaTime 0.02, forwardSpeed 0.1 gives 5
        // units/s and rot 0.5 gives 25 deg/s.
        float velocity = forwardSpeed * (1 / Time.fixedDeltaTime);
        float angularSpeed = rot * (1 / Time.fixedDeltaTime);

        float m = playerCarRigidBody.mass;
        float v = velocity;
        float r;
        float f;
        float w;
        float tilt = 0;

        if (angularSpeed != 0 && v != 0)
        {
            // Turn radius is period times speed over 2π, read left to right: 360/25 = 14.4 s,
            // times 5, over 6.283, is about 11.46. Then f = m v²/r. Zero speed or zero turn rate
            // leaves f at 0 and the hinge centred.
            r = 360 / angularSpeed * velocity / (2 * Mathf.PI);
            f = m * v * v / r;
        }
        else
        {
            f = 0;
        }
        if (f != 0)
        {
            // The bank angle comes from centripetal force over weight, and mass cancels, leaving
            // atan(v²/(r·g)). For the numbers above, atan(25/11.46/-9.81) is about -12.5°,
            // negative because gravity.y is negative.
            w = Mathf.Atan(f / (m * Physics.gravity.y));
        }
        else
        {
            w = 0;
        }
        w = Mathf.Rad2Deg * w;

        tilt = playerCarRigidBody.transform.localRotation.eulerAngles.z;

        // The hinge gets half the angle with its sign flipped, inside a 2° window: 6.27° gives
        // limits of 5.27 to 7.27.
        w = -w / 2;
        jointLimits.min = w - 1;
        jointLimits.max = w + 1;

        jointLimits.bounciness = 0;
        jointLimits.contactDistance = 0;

        hingeJoint.limits = jointLimits;
    }

    public void SetLinkCar(Transform car)
    {
        PlayerCar = car;
    }

    public void ChangePlayerControlMode()
    {
        SetCurrentProperties();
    }

    public void SetCurrentProperties()
    {
        rigidBody.isKinematic = false;
    }


    private void ComputeRotation()
    {

    }

    /// <summary>
    /// set player object
    /// </summary>
    /// <param name="_playerCar"></param>
    public void SetPlayerCar(Transform _playerCar)
    {
        // Puts this body 0.3 above the car with the car's rotation and hinges it to the car's
        // Rigidbody. The connected anchor is in the car's local space, 0.03 above its origin.
        PlayerCar = _playerCar;
        playerCarRigidBody = PlayerCar.GetComponent<Rigidbody>();
        HingeJoint hg = GetComponent<HingeJoint>();
        transform.position = new Vector3(PlayerCar.position.x, PlayerCar.position.y + 0.3f, PlayerCar.position.z);
        transform.rotation = PlayerCar.rotation;

        hg.connectedAnchor = new Vector3(0, 0.03f, 0);
        hg.connectedBody = PlayerCar.GetComponent<Rigidbody>();
    }
}
