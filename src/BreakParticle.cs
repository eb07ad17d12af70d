/*
 * On hitting an object on the "Break" layer, plays a particle effect and removes this object.
 */
using UnityEngine;

public class BreakParticle : MonoBehaviour {
    public GameObject particlePrefab;
    GameObject particle;
	// Use this for initialization
	void Start () {
	}
	
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Break"))
        {
            // The effect is placed 2 units above the first contact point.
            particle = Instantiate(particlePrefab, new Vector3(collision.contacts[0].point.x,
                collision.contacts[0].point.y + 2f, collision.contacts[0].point.z), Quaternion.identity) as GameObject;
            particle.gameObject.name = "particle";

            particle.GetComponent<ParticleSystem>().Play();
            Destroy(gameObject);
        }
    }

}
