/*
 * Turns a waypoint object into an invisible trigger. When an AI car enters it, the trigger passes
 * the car this point's speed limit, wait time, driving mode and position in the route.
 */
using UnityEngine;

public class AIWayPoint : MonoBehaviour
{
	public bool useTrigger = true;

	public int intNumber;

    public float aiCarMaxSpeed = 30;//ai car max speed

    public float aiCarWaitTime;//wait time

    public AutoDriverMode aiCarAutoDriverMode;

	void Awake()
	{
		// Hides the marker mesh, which only serves as a guide in the editor.
		GetComponent<Renderer>().enabled = false;
		
		if (useTrigger)
		{
			BoxCollider tempCollider = gameObject.AddComponent<BoxCollider>();
			tempCollider.isTrigger = true;
		}
	}
	void Start()
	{
		// Finds this waypoint's 1-based position among its parent's children. Example: the third
		// child gets intNumber 3.
		int wayNumber = transform.parent.childCount;
		for (int i=0; i<wayNumber; i++)
		{
			GameObject tempWayPoint = transform.parent.GetChild(i).gameObject;
			if (tempWayPoint.transform == transform)
			{
				intNumber = i+1;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		
		if (useTrigger)
		{		
			// The controller is looked up on the root, so the car's collider can sit on any child
			// object.
			AICarController tempAICarController = other.gameObject.transform.root.GetComponent<AICarController>();
			if (tempAICarController)
			{
				tempAICarController.setAiCarPro(aiCarWaitTime, aiCarMaxSpeed, intNumber, transform, aiCarAutoDriverMode);
			}
		}
	}
}
