/*
 * Plays a 3D click marker. SetPosition places it just above a point and restarts it. Update then
 * spins the Arrow child about Y at angleSpeed degrees per second and pulses the Plane child's
 * scale between 1.2 and 0.5. When liveTime seconds pass, both renderers are hidden. Start finds
 * both children by name and works out the pulse speed, so it must run before SetPosition.
 */
using UnityEngine;

public class ClickOnGround3D : MonoBehaviour
{

    public Transform Arrow;
    public Transform Plane;
    float liveTimeTemp;
    float moveSpeed;

    public bool isStart = true;
    public float angleSpeed = 180;     //模型转速
    float maxScale = 1.2f;
    float minScale = 0.5f;
    float currentScale = 1f;
    public float liveTime = 2.4f;     //模型存活时间        
    float sampleTime = 0.4f;              //采用变小的时间            （liveTime/4）
    bool isToSmall = true;

    // Use this for initialization
    void Start()
    {
        Arrow = this.transform.Find("Arrow");
        Plane = this.transform.Find("Plane");
        currentScale = maxScale;
        this.Plane.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
        // With liveTime 2.4, sampleTime is 0.6 and moveSpeed is 0.7 / 0.6 ≈ 1.17 per second, so
        // each shrink or grow takes 0.6 s and one life holds two full pulses.
        sampleTime = liveTime / 4;
        moveSpeed = (maxScale - minScale) / sampleTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (isStart)
        {
            liveTimeTemp += Time.deltaTime;
            Arrow.Rotate(0, angleSpeed * Time.deltaTime, 0);
            if (isToSmall)
            {
                currentScale = Mathf.MoveTowards(currentScale, minScale, moveSpeed * Time.deltaTime);
                // MoveTowards returns the target exactly once it is within one step, so this
                // equality reliably flips the direction.
                if (currentScale == minScale)
                {
                    isToSmall = false;
                }
            }
            else
            {
                // This uses the same rate as moveSpeed, worked out inline.
                currentScale = Mathf.MoveTowards(currentScale, maxScale, (maxScale - minScale) / sampleTime * Time.deltaTime);
                if (currentScale == maxScale)
                {
                    isToSmall = true;
                }
            }
            Plane.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
            // The scale is left mid-pulse when time runs out; SetPosition restores it.
            if (liveTimeTemp >= liveTime)
            {
                isStart = false;
                Arrow.GetComponent<Renderer>().enabled = false;
                Plane.GetComponent<Renderer>().enabled = false;
            }
        }
    }

    public void SetPosition(Vector3 position)
    {
        this.transform.position = new Vector3(position.x, position.y + 0.01f, position.z);
        // Resetting the timer, direction and scale makes every click start from full size,
        // shrinking.
        liveTimeTemp = 0;
        isToSmall = true;
        currentScale = maxScale;
        Plane.transform.localScale = new Vector3(maxScale, maxScale, maxScale);
        isStart = true;
        Arrow.GetComponent<Renderer>().enabled = true;
        Plane.GetComponent<Renderer>().enabled = true;
    }
}
