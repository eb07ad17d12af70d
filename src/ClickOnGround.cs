/*
 * Plays a click marker on the ground. SetPosition moves this object just above a point, puts each
 * plane in m_Plane back at its start offset and shows it. Update then eases the planes toward
 * points pushed along their own forward axis, and hides them once the first three arrive. Start
 * must run before SetPosition, because it fills the two position arrays.
 */
using UnityEngine;

public class ClickOnGround : MonoBehaviour {
    public bool isStart;            //标记结束
    public Transform[] m_Plane;
    public float distance = 2;
    private Vector3[] ToLocalPositions;
    private Vector3[] normalPositions;

	// Use this for initialization
	void Start () {
        ToLocalPositions = new Vector3[m_Plane.Length];
        normalPositions = new Vector3[m_Plane.Length];
        for (int i = 0; i < ToLocalPositions.Length; i++)
        {
            normalPositions[i] = m_Plane[i].localPosition;
            // The target is the start position plus distance along the plane's rotated forward
            // axis; with no rotation and distance 2, a plane at (0,0,0) heads for (0,0,2).
            ToLocalPositions[i] = m_Plane[i].localPosition + m_Plane[i].localRotation * Vector3.forward * distance;
            Debug.Log("ToLocalPositions[" + i + "] = " + ToLocalPositions[i]);
        }
            
        
    }
	
	// Update is called once per frame
	void Update () {
        if (isStart)
        {
            for (int i = 0; i < m_Plane.Length; i++)
            {
                // Lerp with 0.2 covers a fifth of the remaining gap each frame, so the planes
                // close in gradually and are then judged arrived within 0.1.
                m_Plane[i].localPosition = Vector3.Lerp(m_Plane[i].localPosition, ToLocalPositions[i], 0.2f);
            }
            // Only planes 0, 1 and 2 are tested, so m_Plane needs at least three entries.
            if (Mathf.Abs((m_Plane[0].localPosition - ToLocalPositions[0]).magnitude) < 0.1f)
            {
                if (Mathf.Abs((m_Plane[1].localPosition - ToLocalPositions[1]).magnitude) < 0.1f)
                {
                    if(Mathf.Abs((m_Plane[2].localPosition - ToLocalPositions[2]).magnitude) < 0.1f)
                    {
                        isStart = false;
                        for (int i = 0; i < m_Plane.Length; i++)
                        {
                            m_Plane[i].GetComponent<Renderer>().enabled = false;
                        }
                    }
                }
            }
        }
	}

    public void SetPosition(Vector3 position)
    {
        // Lifted 0.01 so the planes sit just above the clicked surface.
        this.transform.position = new Vector3(position.x, position.y + 0.01f, position.z);
        for (int i = 0; i < ToLocalPositions.Length; i++)
        {
            m_Plane[i].localPosition = normalPositions[i];
            m_Plane[i].GetComponent<Renderer>().enabled = true;
        }
        isStart = true;
    }
}
