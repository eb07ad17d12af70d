/*
 * Keeps the camera at a fixed 56° pitch and 40° yaw, dist units back from Target, every frame,
 * whatever the target's heading.
 */
using UnityEngine;

public class FollowCameraThird : MonoBehaviour
{
    public Transform Target;

    public float dist = 15.0f;
    // Use this for initialization
    private void Start()
    {

    }
    void Update()
    {
        transform.rotation = Quaternion.Euler(new Vector3(56, 40, 0));
        transform.position = transform.rotation * new Vector3(0, 0, -dist) + Target.position;
    }
}
