/*
 * Plays door animations on two objects: E plays OpenDoors and R plays CloseDoors on both elevator
 * and hallFrame.
 */
using UnityEngine;

public class demo : MonoBehaviour
{
    public Transform elevator;
    public Transform hallFrame;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            // The clip is set before calling Play, so Play runs that clip; if E and R are both
            // pressed in one frame, R's clip is set last and wins.
            elevator.GetComponent<Animation>().clip = elevator.GetComponent<Animation>().GetClip("OpenDoors");
            hallFrame.GetComponent<Animation>().clip = elevator.GetComponent<Animation>().GetClip("OpenDoors");
            elevator.GetComponent<Animation>().Play();
            hallFrame.GetComponent<Animation>().Play();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            elevator.GetComponent<Animation>().clip = elevator.GetComponent<Animation>().GetClip("CloseDoors");
            hallFrame.GetComponent<Animation>().clip = elevator.GetComponent<Animation>().GetClip("CloseDoors");
            elevator.GetComponent<Animation>().Play();
            hallFrame.GetComponent<Animation>().Play();
        }
    }
}
