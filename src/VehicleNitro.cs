/*
 * Pushes the rigidbody along its local forward axis while a key is used. Impulse mode gives one
 * velocity change per key press. Acceleration mode gives continuous acceleration while the key is
 * held. Both modes stop adding once speed reaches maxVelocity.
 */
using EVP;
using UnityEngine;

public class VehicleNitro : MonoBehaviour
{

    public enum Mode
    {
        Acceleration,
        Impulse
    }

    public Mode mode;
    Rigidbody m_rigidbody;
    public float value = 10.0f;
    public float maxVelocity = 50.0f;
    public KeyCode key = KeyCode.N;

    void OnEnable()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (mode == Mode.Impulse && Input.GetKeyDown(key))
        {
            // The cap is checked before the push, so one impulse can overshoot it: at speed 45
            // with value 10 the body can reach about 55.
            if (m_rigidbody.velocity.magnitude < maxVelocity)
            {
                m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.VelocityChange);
            }
        }
    }

    void FixedUpdate()
    {
        // Runs in FixedUpdate so the acceleration is applied once per physics step while the key
        // is held; Impulse uses Update because GetKeyDown is reported per frame.
        if (mode == Mode.Acceleration && Input.GetKey(key))
        {
            if (m_rigidbody.velocity.magnitude < maxVelocity)
            {
                m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.Acceleration);
            }
        }
    }
}
