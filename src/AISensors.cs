/*
 * Gives an AI car three forward raycast sensors (left, center, right) that report whether a solid
 * obstacle lies ahead. UpdateSensor casts each ray against DetectionLayer, stores one public flag
 * per ray for other scripts to read, and returns true when any of them is blocked. OnDrawGizmos
 * draws the same rays in the editor during play mode.
 */
using UnityEngine;

public class AISensors : MonoBehaviour
{
	public Transform sensorLeft;
	public Transform sensorCenter;
	public Transform sensorRight;
	/// <summary>
	/// Ray length in world units. It is also the base that is scaled by speed into
	/// detectionDistanceTemp.
	/// </summary>
	float detectionDistance = 15.0f;
	float detectionDistanceTemp;
	public bool rightHave = false;
	public bool centerHave = false;
	public bool leftHave = false;
	public LayerMask DetectionLayer;
	
	RaycastHit hit;
	RaycastHit hitL;
	RaycastHit hitC;
	RaycastHit hitR;

	/// <summary>
	/// Call this each time fresh readings are needed. The flags keep their last values between
	/// calls.
	/// </summary>
	public bool UpdateSensor()
	{
		// The car's velocity along this sensor's forward axis, taken from the Rigidbody on the
		// root object. It is negative when the car moves backwards.
		float speed = Vector3.Dot(transform.root.GetComponent<Rigidbody>().velocity, transform.forward);
		speed *= 3.6f;
		// Example: at 35 km/h the factor is 1 + 35/35 = 2, so 2 × 15 = 30. At 0 km/h it stays at
		// 15.
		detectionDistanceTemp = (1f + (speed / 35f)) * detectionDistance;
		Vector3 fwd = sensorLeft.TransformDirection(Vector3.forward) * detectionDistance;
		bool left = Physics.Raycast(sensorLeft.position, fwd, out hitL, detectionDistance, DetectionLayer);
        if (left)
        {
            // A hit on a trigger collider does not count as an obstacle, so invisible trigger
            // volumes never block the car.
            if (!hitL.collider.isTrigger)
            {
                leftHave = true;
            }
            else
            {
                leftHave = false;
            }
        }
        else
        {
            leftHave = false;
        }

        fwd = sensorCenter.TransformDirection(Vector3.forward) * detectionDistance;
		bool center = Physics.Raycast(sensorCenter.position, fwd, out hitC, detectionDistance, DetectionLayer);
        if (center)
        {
            if (!hitC.collider.isTrigger)
            {
                centerHave = true;
            }
            else
            {
                centerHave = false;
            }
        }
        else
        {
            centerHave = false;
        }

        fwd = sensorRight.TransformDirection(Vector3.forward) * detectionDistance;
		bool right = Physics.Raycast(sensorRight.position, fwd, out hitR, detectionDistance, DetectionLayer);
        if (right)
        {
            if (!hitR.collider.isTrigger)
            {
                rightHave = true;
            }
            else
            {
                rightHave = false;
            }
        }
        else
        {
            rightHave = false;
        }

        // True when any one of the three sensors is blocked.
        if (rightHave || leftHave || centerHave )
        {			        
            return true;
		}
        return false;
	}

	void OnDrawGizmos()
	{
		if (Application.isPlaying)
		{
			Transform sensor = sensorLeft;

			Vector3 fwd = sensor.TransformDirection(Vector3.forward) * detectionDistance;
			Debug.DrawRay(sensor.position, fwd, Color.green);
			

			sensor = sensorCenter;

			fwd = sensor.TransformDirection(Vector3.forward) * detectionDistance;
			Debug.DrawRay(sensor.position, fwd, Color.green);

			sensor = sensorRight;

			fwd = sensor.TransformDirection(Vector3.forward) * detectionDistance;
			Debug.DrawRay(sensor.position, fwd, Color.green);

			// Looks up a child named "Direction" and draws its ray in blue, apart from the green
			// sensor rays.
			sensor = transform.Find("Direction");

			fwd = sensor.TransformDirection(Vector3.forward) * detectionDistance;
			Debug.DrawRay(sensor.position, fwd, Color.blue);
		}
	}
}
