/*
 * Measures, each frame, how far the nearest object is behind three sensor points by casting a ray
 * along each point's local back axis, reaching at most m_DetectionDistance and hitting only
 * m_DetectionLayer. Each ray's hit goes into its own public RaycastHit field. The smallest hit
 * distance is published in distanse, with isHaveSomething set. When no ray hits, distanse stays
 * positive infinity.
 */
using UnityEngine;

public class ParkingRaderForLine : MonoBehaviour {
	
	public float m_DetectionDistance = 5f;//the distance for rader detected.

	public Transform m_Center;
	public Transform m_Left;
	public Transform m_Right;

	public RaycastHit m_HitL = new RaycastHit();
	public RaycastHit m_HitC = new RaycastHit();
	public RaycastHit m_HitR = new RaycastHit();

	private Vector3 m_Forward;

	public LayerMask m_DetectionLayer;//the layer the rader mask detect.

    private float disC;
    private float disL;
    private float disR;

    private bool LHave;
    private bool RHave;
    private bool CHave;

	public float distanse;//distance will tell out.
    public bool isHaveSomething;    //else distance will be infinity.

    private GameObject main;

	void Start () {

	}
	
	void Update () {

        //init parameters.
        disC = float.PositiveInfinity;
        disL = float.PositiveInfinity;
        disR = float.PositiveInfinity;
        distanse= float.PositiveInfinity;

        #region Detect left.
        // The drawn debug line has the same length as the cast, so in the Scene view it shows
        // exactly how far each sensor reaches.
        m_Forward = m_Left.TransformDirection(Vector3.back) * m_DetectionDistance;
        Debug.DrawRay(m_Left.position, m_Forward, Color.green);
        
        LHave = Physics.Raycast (m_Left.position, m_Forward, out m_HitL, m_DetectionDistance, m_DetectionLayer);
		if (LHave)
			disL = m_HitL.distance;
        #endregion

        #region Detect Center.
        m_Forward = m_Center.TransformDirection(Vector3.back) * m_DetectionDistance;
        Debug.DrawRay(m_Center.position, m_Forward, Color.green);

        CHave = Physics.Raycast (m_Center.position, m_Forward, out m_HitC, m_DetectionDistance, m_DetectionLayer);
        if (CHave)
			disC = m_HitC.distance;
        #endregion

        #region Detect Right.
        m_Forward = m_Right.TransformDirection(Vector3.back) * m_DetectionDistance;
        Debug.DrawRay(m_Right.position, m_Forward, Color.green);

        RHave = Physics.Raycast (m_Right.position, m_Forward, out m_HitR, m_DetectionDistance, m_DetectionLayer);
        if (RHave)
			disR = m_HitR.distance;
        #endregion

        #region Give out use full data.
        //telf out the nearest one detected!!! If not have, distance = infinity.
        if (LHave || CHave || RHave)
        {
            isHaveSomething = true;

            // Misses are infinity, so the minimum comes only from real hits; for example L=2,
            // C=infinity, R=1.5 gives mid=2 after the first test and 1.5 after the second.
            float mid = 0;
            if (disL < disC)
                mid = disL;
            else
                mid = disC;

            if (disR < mid)
                mid = disR;

            distanse = mid;
        }
        else
        {
            isHaveSomething = false;
        }
        #endregion
    }
}
