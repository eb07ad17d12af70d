/*
 * Checkpoint collider that records contact only while it is the current entry of the
 * ParkingDemoTriggerList on its parent; ParkingDemoObject polls istriged.
 */
using UnityEngine;

public class ParkingDemoTrigger : MonoBehaviour
{
	public Collider				m_Conllider;
	public bool					m_IsTriged;
	private ParkingDemoTriggerList m_ParkingDemoTriggerList;

	// Use this for initialization
	void Start ()
	{
		// Must be a direct child of the list object.
		m_ParkingDemoTriggerList = gameObject.transform.parent.GetComponent<ParkingDemoTriggerList>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnTriggerEnter (Collider co)
	{
		if (m_ParkingDemoTriggerList.curTrans() == gameObject.transform)
		{
			m_Conllider = co;
		}
	}

	public void OnTriggerStay (Collider co)
	{
		// 只有当前trigger可以触发相应的trigger事件
		if (m_ParkingDemoTriggerList.curTrans() == gameObject.transform)
		{
			// Stay, not Enter, sets the flag, so contact still counts if the trigger becomes
			// current while the car is already inside it.
			m_IsTriged = true;
		}
	}

	public void OnTriggerExit (Collider co)
	{
		if (m_ParkingDemoTriggerList.curTrans() == gameObject.transform)
		{
            m_IsTriged = false;
		}
	}

	public bool istriged
	{
		get
		{
			return m_IsTriged;
		}
	}
}
