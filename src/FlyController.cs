/*
 * Holds a car in the air and flies it from touch input each physics step. It applies a lift force
 * that cancels gravity plus fly input, moves a yaw target by steering, and pushes forward from
 * throttle. Yaw is eased toward the target, and the rotation is rewritten level every step, which
 * clears any pitch or roll.
 */
using UnityEngine;


public class FlyController : MonoBehaviour
{
    private Rigidbody carRigidBody;

    //Thruster Object
    public Transform thrustersFL;
    public Transform thrustersFR;
    public Transform thrustersRL;
    public Transform thrustersRR;

    //Thruster Script Object
    public Thruster thrusterScriptFL;
    public Thruster thrusterScriptFR;
    public Thruster thrusterScriptRL;
    public Thruster thrusterScriptRR;

    public float flyFuel = 100.0f;

    private float rotationSpeed = 30f;

    private float currentAngleY;
    private float wantAngleY;
    // Use this for initialization
    void Start()
    {
        carRigidBody = gameObject.GetComponent<Rigidbody>();

        thrusterScriptFL = thrustersFL.GetComponent<Thruster>();
        thrusterScriptFR = thrustersFR.GetComponent<Thruster>();
        thrusterScriptRL = thrustersRL.GetComponent<Thruster>();
        thrusterScriptRR = thrustersRR.GetComponent<Thruster>();

        currentAngleY = carRigidBody.rotation.eulerAngles.y;
        wantAngleY = carRigidBody.rotation.eulerAngles.y;
    }

    void FixedUpdate()
    {
        KeepHeight();
        CarRotate();

        GoFront();

        // Plain Lerp works on these unwrapped angles: wantAngleY only accumulates and
        // currentAngleY trails it, so both pass 360 together. 10% of the gap closes per step.
        currentAngleY = Mathf.Lerp(currentAngleY, wantAngleY, 0.1f);
        carRigidBody.rotation = Quaternion.Euler(0, currentAngleY, 0);

    }

    void KeepHeight()
    {
        // The baseline is the car's weight, mass times minus gravity.y (e.g. 1500 × 9.81 = 14715
        // N), so zero fly input hovers. Each unit of input adds 40000 N along the car's up.
        float value = carRigidBody.mass * -Physics.gravity.y + TouchUIManager.Instance().GetFlyInput() * 40000;
        carRigidBody.AddForce(transform.up * value);
    }

    void CarRotate()
    {
        // This is 30° per second at full steer.
        wantAngleY += TouchUIManager.Instance().GetSteerInput() * rotationSpeed * Time.fixedDeltaTime;
    }
    void GoFront()
    {
        // In reverse gear the throttle pushes backwards, as the thrusters tilt; full throttle is
        // the four thrusters' 2000 N each.
        float throttle = TouchUIManager.Instance().GetThrolleInput();
        if (TouchUIManager.Instance().getGearInput() == AutoMaticState.Back)
        {
            throttle = -throttle;
        }
        carRigidBody.AddForce(transform.forward * throttle * 8000);
    }
}
