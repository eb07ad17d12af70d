/*
 * Passes the entry and exit of the player's car body to ParkingSpace under this zone's index, and
 * ignores other colliders.
 */
using UnityEngine;

public class ParkingSpaceCollider : MonoBehaviour {

    public int index;

    void OnTriggerEnter(Collider other)
    {
        // The layer is read from the root object, so any part of the car passes here; the name
        // check then keeps only the body.
        if (other.transform.root.gameObject.layer != LayerMask.NameToLayer("PlayerCar"))
        {
            return;
        }

        if (!other.gameObject.name.Equals("Cube-Body"))
        {
            return;
        }

        ParkingSpace.instance.triggerEnter(index);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.gameObject.layer != LayerMask.NameToLayer("PlayerCar"))
        {
            return;
        }

        if (!other.gameObject.name.Equals("Cube-Body"))
        {
            return;
        }

        ParkingSpace.instance.triggerExit(index);
    }   
}
