/*
 * Works as a pickup that is used up when a player car drives into it. It spawns bulletPrefab just
 * ahead of and above the car, moving like the car.
 */
using UnityEngine;

public class Break : MonoBehaviour {
    public GameObject bulletPrefab;
    GameObject bullet;
	// Use this for initialization
	void Start () {
	}
	
    public void OnTriggerEnter(Collider other)
    {
        Debug.Log(LayerMask.LayerToName(other.gameObject.layer));
        // Only objects on the "PlayerCar" layer trigger it; for any other collider, only the layer
        // name is logged.
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
        {
            // Unity destroys the object at the end of the frame, so the rest of this method still
            // runs.
            Destroy(gameObject);
            Debug.Log(other.gameObject.name);

            Transform car = other.transform.root;

            if (bullet == null)
            {
                // Spawns 4 units ahead of and 2 units above the car's root. For a root object,
                // localRotation equals its world rotation.
                bullet = Instantiate(bulletPrefab, car.position + 4f * car.forward + 2f * car.up, car.localRotation) as GameObject;
                bullet.gameObject.layer = LayerMask.NameToLayer("Default");
                bullet.gameObject.name = "bullet";
                // Copies the car's mass, velocity and angular velocity so the spawned object
                // starts out moving with the car.
                bullet.GetComponent<Rigidbody>().mass = car.GetComponent<Rigidbody>().mass;
                bullet.GetComponent<Rigidbody>().velocity = car.GetComponent<Rigidbody>().velocity;
                bullet.GetComponent<Rigidbody>().angularVelocity = car.GetComponent<Rigidbody>().angularVelocity;
            }
        }
    }
}
