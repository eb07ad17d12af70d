/*
 * Holds two GameObject references for the inspector; Start and Update do nothing.
 */
using UnityEngine;

public class PlayerCarLink : MonoBehaviour {

	public GameObject GunshipControllerHuey;
	public GameObject ChopperLinkHuey;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
