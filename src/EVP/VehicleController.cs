using System;
using UnityEngine;

namespace EVP
{
	[Serializable]
	public class Wheel
	{
		public Transform wheelTransform;
		public bool steer;//front wheels turn with the steering
	}

	/// <summary>
	/// Runtime state of one wheel, in the order of VehicleController.wheels.
	/// </summary>
	public class WheelData
	{
		public Wheel wheel;
		public bool grounded;
		public Quaternion restRotation;
		public float spinAngle;
	}

	/// <summary>
	/// Drives the car on its Rigidbody without tyre physics: speed (m/s) along the car's forward
	/// axis follows throttle and brake, steering yaws the car as a bicycle model, and the body
	/// keeps the height it stood at above the Ground layer, with gravity off.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class VehicleController : MonoBehaviour
	{
		public Wheel[] wheels = new Wheel[0];

		public float maxSpeedForward = 27.78f;//m/s, 100 km/h
		public float maxSpeedReverse = 12.0f;//m/s, positive
		public float maxSteerAngle = 35.0f;//degrees
		public float acceleration = 4.0f;//m/s² at full throttle
		public float brakeDeceleration = 8.0f;//m/s² at full brake
		public float rollingDeceleration = 0.5f;//m/s² with no throttle
		public float wheelbase = 2.6f;
		public float wheelRadius = 0.35f;

		public float steerInput;//-1..1
		public float throttleInput;//-1..1, negative drives backwards
		public float brakeInput;//0..1

		public WheelData[] wheelData = new WheelData[0];

		/// <summary>
		/// Signed speed in m/s along the car's forward axis; negative while reversing.
		/// </summary>
		public float speed { get { return m_speed; } }

		Rigidbody m_rigidbody;
		float m_speed;
		int m_groundMask;
		float m_rideHeight = -1f;//pivot height above the ground, measured at the first contact
		const float rayHeight = 1f, reach = 2f;

		void Awake()
		{
			wheelData = new WheelData[wheels.Length];
			for (int i = 0; i < wheels.Length; i++)
			{
				wheelData[i] = new WheelData { wheel = wheels[i], restRotation = wheels[i].wheelTransform.localRotation };
			}
		}

		void OnEnable()
		{
			m_rigidbody = GetComponent<Rigidbody>();
			m_rigidbody.useGravity = false;
			m_groundMask = 1 << LayerMask.NameToLayer("Ground");
		}

		void FixedUpdate()
		{
			float dt = Time.fixedDeltaTime;
			// Read back from the body, so impulses added by other scripts (nitro) count.
			m_speed = Vector3.Dot(m_rigidbody.velocity, transform.forward);

			float throttle = Mathf.Clamp(throttleInput, -1f, 1f);
			m_speed += throttle * acceleration * dt;
			float decel = Mathf.Clamp01(brakeInput) * brakeDeceleration + (throttle == 0 ? rollingDeceleration : 0);
			// Braking moves towards rest and never past it.
			m_speed = Mathf.Clamp(Mathf.MoveTowards(m_speed, 0, decel * dt), -maxSpeedReverse, maxSpeedForward);

			// Bicycle model: yaw rate = speed / wheelbase * tan(steer angle).
			float steerAngle = Mathf.Clamp(steerInput, -1f, 1f) * maxSteerAngle;
			transform.Rotate(0, m_speed / wheelbase * Mathf.Tan(steerAngle * Mathf.Deg2Rad) * Mathf.Rad2Deg * dt, 0);

			Vector3 pos = transform.position;
			float groundY = 0;
			int contacts = 0;
			for (int i = 0; i < wheelData.Length; i++)
			{
				wheelData[i].grounded = GroundHeight(wheelData[i].wheel.wheelTransform.position, pos.y, ref groundY);
				if (wheelData[i].grounded) contacts++;
			}
			if (wheelData.Length == 0 && GroundHeight(pos, pos.y, ref groundY)) contacts = 1;
			float vy = 0;
			if (contacts > 0)
			{
				groundY /= contacts;
				if (m_rideHeight < 0) m_rideHeight = Mathf.Max(pos.y - groundY, 0);
				vy = (groundY + m_rideHeight - pos.y) / dt;
			}
			m_rigidbody.velocity = transform.forward * m_speed + Vector3.up * vy;

			for (int i = 0; i < wheelData.Length; i++)
			{
				WheelData wd = wheelData[i];
				wd.spinAngle = (wd.spinAngle + m_speed * dt / wheelRadius * Mathf.Rad2Deg) % 360f;
				wd.wheel.wheelTransform.localRotation = Quaternion.Euler(0, wd.wheel.steer ? steerAngle : 0, 0)
					* Quaternion.Euler(wd.spinAngle, 0, 0) * wd.restRotation;
			}
		}

		/// <summary>
		/// Casts down onto the Ground layer below p from above the body; adds the hit height to sum.
		/// </summary>
		bool GroundHeight(Vector3 p, float bodyY, ref float sum)
		{
			RaycastHit hit;
			if (!Physics.Raycast(new Vector3(p.x, bodyY + rayHeight, p.z), Vector3.down, out hit,
				rayHeight + reach + Mathf.Max(m_rideHeight, 0), m_groundMask)) return false;
			sum += hit.point.y;
			return true;
		}
	}
}
