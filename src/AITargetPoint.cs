/*
 * Tracks whether something is inside this trigger and keeps the root transform of the last object
 * to enter; any exit clears both.
 */
using UnityEngine;

public class AITargetPoint : MonoBehaviour {
	public bool isNotNull = false;
	public Transform trigingTransform;
	void OnTriggerEnter(Collider collider)
	{
		isNotNull = true;
		trigingTransform = collider.transform.root;
	}

	void OnTriggerExit(Collider collider)
	{	
		isNotNull = false;
		trigingTransform = null;
	}
}
