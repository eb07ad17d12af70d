using UnityEngine;

/// <summary>
/// Parents the body of whatever enters the trigger (its Rigidbody's object, else the collider's own)
/// to the lift so it moves with it.
/// </summary>
public class PlayerInElevatorTrigger : MonoBehaviour {

	public Transform m_Elevator;//the lift that bodies inside the trigger ride with

	void Start () {
	
	}
	
	void Update () {

	}

    //when player in , set player is an Elevator child
    void OnTriggerEnter(Collider other)
    {
        // Applies to any collider entering, not only the player car.
        Body(other).parent = m_Elevator;
    }
    //when player out , release player in
    void OnTriggerExit(Collider other)
    {
        // Clearing the parent detaches the object to the scene root, not to any earlier parent.
        Body(other).parent = null;
    }

    static Transform Body(Collider other)
    {
        return other.attachedRigidbody ? other.attachedRigidbody.transform : other.transform;
    }
}
