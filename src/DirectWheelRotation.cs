using UnityEngine;

public class DirectWheelRotation : MonoBehaviour
{
	public Transform wheel;
	private float wheelRotate = 540.0f;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (TouchUIManager.Instance())
		{
			// Full steer (±1) turns the wheel mesh ±540°, one and a half turns.
			wheel.localRotation = Quaternion.Euler(0, TouchUIManager.Instance().GetSteerInput() * wheelRotate, 0);
		}
	}
}
