/*
 * A copy of the car image that updateBodyAndWhells snaps to a UICarController's world position and
 * rotation, together with its two front wheels, so that it holds the car's pose at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeachACar : MonoBehaviour {

    public Image mWheel_FL;
    public Image mWheel_FR;
	
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    public void updateBodyAndWhells(UICarController carcontroller)
    {
        transform.position = carcontroller.transform.position;
        transform.rotation = carcontroller.transform.rotation;

        //posistion
        mWheel_FL.transform.position = carcontroller.mWheel_FL.transform.position;
        mWheel_FL.transform.rotation = carcontroller.mWheel_FL.transform.rotation;
        mWheel_FR.transform.position = carcontroller.mWheel_FR.transform.position;
        mWheel_FR.transform.rotation = carcontroller.mWheel_FR.transform.rotation;
    }
}
