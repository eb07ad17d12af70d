/*
 * Sets up a hidden trigger that reacts only to the assigned target collider. When that collider
 * enters, it tells the car's AICarController whether to drive forward and which speed to use.
 */
using UnityEngine;

public class CarBF : MonoBehaviour {
    public Transform target;
    bool useTrigger = true;
    public float aiCarMaxSpeed = 30;//ai car max speed
    public bool isFront = true;

    void Awake()
    {
        GetComponent<Renderer>().enabled = false;

        if (useTrigger)
        {
            BoxCollider tempCollider = gameObject.AddComponent<BoxCollider>();
            tempCollider.isTrigger = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (useTrigger)
        {
            // Only the collider assigned to target counts, so any other car or object passing
            // through is ignored.
            if (other == target.GetComponent<Collider>())
            {
                AICarController tempAICarController = other.transform.root.GetComponent<AICarController>();
                tempAICarController.SetGoFront(isFront);
                tempAICarController.setAICarSpeed(aiCarMaxSpeed);
            }
        }
    }
}
