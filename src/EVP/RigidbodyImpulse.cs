/*
 * Each press of the configured key adds an instant velocity change to the attached rigidbody,
 * along the normalized direction and sized by the velocity field.
 */
using UnityEngine;
namespace EVP
{
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyImpulse : MonoBehaviour
    {
        Rigidbody m_rigidbody;
        public float velocity = 6.0f;
        public Vector3 direction = Vector3.up;
        public KeyCode key = KeyCode.E;

        void OnEnable()
        {
            m_rigidbody = GetComponent<Rigidbody>();
        }
        void Update()
        {
            if (Input.GetKeyDown(key))
            {
                // VelocityChange ignores mass, so by default every press adds 6 units per second
                // upward whatever the body weighs.
                m_rigidbody.AddForce(direction.normalized * velocity, ForceMode.VelocityChange);
            }
        }
    }
}
