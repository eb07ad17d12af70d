/*
 * Shows one explain overlay at a time. This is either a two-point 3D line that grows over 20
 * frames and carries a distance label, or an angle marker that a scale tween opens. When the line
 * or marker is complete, the label flashes briefly. While a camera is cached, Update copies its
 * projection and transform onto the UIRoot 3D camera on every frame. hideLine clears the overlay,
 * and in 3D mode it also resumes ParkingDemoObject.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using UnityEngine.UI;

public class ParkingDemoLine : MonoBehaviour
{
    public Text m_TextLine;

    private VectorLine m_Line;

    private Vector3 m_From = Vector3.zero;
    private Vector3 m_To = Vector3.zero;
    private Vector3 speed = Vector3.zero;
    private Vector3 m_ToCache = Vector3.zero;
    /// <summary>
    /// -1 means idle, 0 means the line is growing, and 1 means the full line is drawn every frame.
    /// </summary>
    private int m_Step = -1;

    void Start()
    {
        m_TextLine.enabled = false;
        List<Vector3> lines = new List<Vector3>();
        lines.Add(Vector3.zero);
        lines.Add(Vector3.zero);
        m_Line = new VectorLine("Line_DemoParking", lines, null, 2.0f);
        m_Line.active = false;
    }

    private int curIndex = 0;
    /// <summary>
    /// Counted in frames, not seconds, so the growth speed depends on the frame rate.
    /// </summary>
    private const int COUNT = 20;
    private bool mAngle = false;
    private Transform mAngleTrans;
    private Camera mCacheCamera;
    void Update()
    {
        if (mCacheCamera != null)
        {
            // Copies the demo camera's projection and pose onto the 3D camera so the overlay lines
            // up with what the demo camera shows.
            UIRoot.instance.m_3DCamera.projectionMatrix = mCacheCamera.projectionMatrix;
            UIRoot.instance.m_3DCamera.orthographicSize = mCacheCamera.orthographicSize;
            UIRoot.instance.m_3DCamera.fieldOfView = mCacheCamera.fieldOfView;
            UIRoot.instance.m_3DCamera.transform.position = mCacheCamera.transform.position;
            UIRoot.instance.m_3DCamera.transform.rotation = mCacheCamera.transform.rotation;
        }
        if (mAngle)
        {
            if (mAngleTrans != null)
            {
                m_TextLine.transform.position = mAngleTrans.Find("Cube").position;
            }
        }
        else
        {
            switch (m_Step)
            {
                case -1:
                    return;
                case 0:
                    {
                        // From (0,0,0) to (2,0,0), the end moves 0.1 per frame. On frame 20 it is
                        // set exactly to m_To, so any float drift is dropped.
                        curIndex++;
                        if (curIndex >= COUNT)
                        {
                            m_Step++;

                            List<Vector3> v3s = new List<Vector3>();
                            v3s.Add(m_From);
                            v3s.Add(m_To);
                            m_Line.points3 = v3s;

                            startShowText();
                        }
                        else
                        {
                            m_ToCache = m_ToCache + speed;
                            List<Vector3> v3s = new List<Vector3>();
                            v3s.Add(m_From);
                            v3s.Add(m_ToCache);
                            m_Line.points3 = v3s;
                        }

                        if (m_Line != null)
                        {
                            m_Line.Draw3D();
                        }
                        break;
                    }
                case 1:
                    if (m_Line != null)
                    {
                        m_Line.Draw3D();
                    }
                    break;
            }

            // Places the label at the line's midpoint: raised in y in 3D, nudged along z in 2D.
            if (DemoManager.instance.m_b3DDemo)
            {
                Vector3 pos = (m_From + m_To) / 2;
                pos.y += 0.1f;
                m_TextLine.transform.position = pos;
            }
            else
            {
                Vector3 pos = (m_From + m_To) / 2;
                pos.z += 0.1f;
                m_TextLine.transform.position = pos;
            }
        }
    }

    public void showLine(Vector3 from, Vector3 to, float dis, Camera cam)
    {
        mCacheCamera = cam;
        m_TextLine.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        mAngle = false;
        m_Line.active = true;
        m_Step = 0;
        m_From = m_ToCache = from;
        m_To = to;
        curIndex = 0;
        // This step is what each frame adds to the growing end point.
        speed = (m_To - m_From) / COUNT;
        m_TextLine.text = dis + "m";
        m_TextLine.enabled = false;
    }

    public void showAngle(Transform angleTrans, float angle, Camera cam)
    {
        mCacheCamera = cam;
        mAngle = true;
        m_TextLine.text = angle + "°";
        m_TextLine.enabled = false;
        // Opens the marker's z scale from 0 to 4 over 1 second. When it finishes, the tween calls
        // startShowText on this object.
        TweenScale ts = TweenScale.Begin(angleTrans.gameObject, 1f, new Vector3(4f, 1f, 4f));
        ts.from = new Vector3(4f, 1f, 0);
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "startShowText";
        angleTrans.gameObject.SetActive(true);
        mAngleTrans = angleTrans;
    }

    void startShowText()
    {
        // A distance of 0, which the Line3DGlobal case passes, is shown as the localized Alignment
        // text instead of "0m".
        if (m_TextLine.text.Equals("0m"))
        {
            m_TextLine.text = Localization.Get("Alignment");
        }
        m_TextLine.enabled = true;
        TweenAlpha ta = TweenAlpha.Begin(m_TextLine.gameObject, 0.4f, 0.0f);
        ta.from = 1;
        ta.style = UITweener.Style.PingPong;
        // The text flashes on a 0.4 second ping-pong until finishOfText stops it after 1.7
        // seconds.
        Invoke("finishOfText", 1.7f);
    }

    void finishOfText()
    {
        TweenAlpha ta = m_TextLine.GetComponent<TweenAlpha>();
        if (ta)
        {
            Destroy(ta);
        }
        // Sets alpha back to full, because the removed tween may have stopped partway through a
        // fade.
        m_TextLine.GetComponent<CanvasRenderer>().SetAlpha(1);
        if (DemoManager.instance.m_b3DDemo)
        {
            // In 3D mode the overlay hides itself after 1 second. In 2D it stays up until the next
            // step calls hideLine.
            Invoke("hideLine", 1f);
        }
    }

    public void hideLine()
    {
        m_Step = -1;
        m_TextLine.enabled = false;
        if (m_Line != null)
        {
            m_Line.active = false;
        }
        if (mAngleTrans != null)
        {
            TweenScale ta = mAngleTrans.GetComponent<TweenScale>();
            if (ta)
            {
                Destroy(ta);
            }
            mAngleTrans.gameObject.SetActive(false);
        }
        mAngleTrans = null;
        if (DemoManager.instance.m_b3DDemo)
        {
            // In 3D mode, hiding the overlay lets ParkingDemoObject carry on with its sequence.
            ParkingDemoObject.instance.callback_Resume();
        }
    }
}
