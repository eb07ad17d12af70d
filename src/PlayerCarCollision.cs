/*
 * Turns the player car's collisions into Player notifications: a crash on enter, a stay notice
 * while touching, and an exit notice. Only the first contact point is examined, and objects on the
 * NoCrash layer are ignored by all three handlers.
 */
using UnityEngine;

public class PlayerCarCollision : MonoBehaviour
{


    #region
    private void OnCollisionEnter(Collision collision)
    {

        if (collision.contacts.Length > 0)
        {

            

            // Contacts with NoCrash, Trigger or ParkingSpace objects end here without any crash
            // report.
            if (collision.contacts[0].otherCollider.gameObject.layer == LayerMask.NameToLayer("NoCrash"))
            {

                return;
            }
            if (collision.contacts[0].otherCollider.gameObject.layer == LayerMask.NameToLayer("Trigger"))
            {
                
                return;
            }
            if (collision.contacts[0].otherCollider.gameObject.layer == LayerMask.NameToLayer("ParkingSpace"))
            {
                return;

            }
            // A crash is reported only when this car's touching collider is off the Wheel layer,
            // the other object is off the PlayerCar layer, and IsSink is false, so wheel contacts
            // and chassis contacts never count.
            if (collision.contacts[0].thisCollider.gameObject.layer != LayerMask.NameToLayer("Wheel") &&
                collision.contacts[0].otherCollider.gameObject.layer != LayerMask.NameToLayer("PlayerCar") &&
                !IsSink(collision.contacts))
            {
                Player.Instance().OnPlayerCarCrash();

            }

        }

    }

    private void ShowOver()
    {
        
    }
    #endregion

    /// <summary>
    /// Checks only the first contact: true when this car's collider there is tagged Chassis or
    /// named dipan.
    /// </summary>
    public bool IsSink(ContactPoint[] points)
    {
        if (points[0].thisCollider.gameObject.tag == "Chassis" || points[0].thisCollider.name == "dipan")
        {
            return true;
        }
        return false;
    }

    private void OnCollisionExit(Collision collision)
    {
        // An exit carries no contact points, so only the other object is known here.
        if (collision.gameObject.layer == LayerMask.NameToLayer("NoCrash"))
        {
            return;
        }
        if (collision.gameObject.layer != LayerMask.NameToLayer("PlayerCar"))
        {
            Player.Instance().OnPlayerCarCollisionExit();
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.contacts.Length > 0)
        {
            if (collision.contacts[0].otherCollider.gameObject.layer == LayerMask.NameToLayer("NoCrash"))
            {
                return;
            }
            // Unlike OnCollisionEnter, Trigger and ParkingSpace layers and chassis contacts are
            // not filtered here.
            if (collision.contacts[0].thisCollider.gameObject.layer != LayerMask.NameToLayer("Wheel") &&
                collision.contacts[0].otherCollider.gameObject.layer != LayerMask.NameToLayer("PlayerCar"))
            {
                Player.Instance().OnPlayerCarCollisionStay();
            }
        }
    }
 

}
