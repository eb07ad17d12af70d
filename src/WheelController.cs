/*
 * Each frame sets the z rotation to -(steerInput × maxSteerAngle) and keeps x and y, so a
 * steerInput of 0.5 gives -270 degrees.
 */
using UnityEngine;

//辆车转弯的能力

public class WheelController : MonoBehaviour
{

    [Range(-1f, 1f)]
    public float steerInput;			//实际数值
    public float maxSteerAngle = 540;

    void Start()
    {

    }

    void Update()
    {

        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,transform.rotation.eulerAngles.y, -(steerInput * maxSteerAngle));



    }



}
