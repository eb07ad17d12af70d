/*
 * Removes its object five seconds after it starts.
 */
using UnityEngine;

public class DestroyAdsParticle : MonoBehaviour {

	void Start () {
        Destroy(gameObject, 5);
    }
}
