/*
 * Builds a 2-wide Vectrosity line from (-5,0,0) to (5,0,0) with no texture and redraws it every
 * LateUpdate, after all Update calls, while Update keeps objLineNum at the origin.
 */
using UnityEngine;
using Vectrosity;

public class TELDAVEL_Test0 : MonoBehaviour
{
    public GameObject objLineNum;

    VectorLine m_Line;
    void Start()
    {
        var lstPts = new System.Collections.Generic.List<Vector3>();
        lstPts.Add(new Vector3(-5, 0, 0));
        lstPts.Add(new Vector3(5, 0, 0));
        m_Line = new VectorLine("Line", lstPts, (Texture)null, 2.0f);
    }

    void Update()
    {
        objLineNum.transform.position = new Vector3(0, 0, 0);        
    }

    void LateUpdate()
    {
        m_Line.Draw();
    }       
}
