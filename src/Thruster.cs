/*
 * Tilts the child ThrusterMesh each physics step by up to 30° from the touch steering and throttle
 * inputs, with throttle negated in reverse gear.
 */
using UnityEngine;

public class Thruster : MonoBehaviour
{
	private Vector3 pos;
	private Vector3 thrusterVelo;
	private Transform child;

	public float x, y, z;
	private float steerTmp, throttleTmp;
	private float maxAngle = 30.0f;
	private float maxForce = 2000.0f;

	void Start ()
	{
        child = transform.Find("ThrusterMesh");
	}

	void Update ()
	{

	}

	void ChildRotation (float steer)
	{
		child.localRotation = Quaternion.Euler (maxAngle * steer, 0, 0);
	}

	void FixedUpdate ()
	{


        float steerControl = TouchUIManager.Instance().GetSteerInput();


        float throttle = TouchUIManager.Instance().GetThrolleInput();

        if (TouchUIManager.Instance().getGearInput() == AutoMaticState.Back)
		{
			throttle = -throttle;
		}

		throttleTmp = throttle;
		// Averages throttle and steer: throttle 1 and steer 0 give 0.5, a 15° tilt; throttle 1
		// with steer -1 gives 0.
		steerTmp = (throttleTmp + steerControl) * 0.5f;
		ChildRotation(steerTmp);
	}

	private void OnTriggerEnter (Collider other)
	{

	}

}
