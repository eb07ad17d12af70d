/*
 * Holds a fixed set of car copies, all hidden at Start. showCar places the copy at the given index
 * at the controller's current pose and shows it, ignoring an index past the end or a copy that is
 * already visible, so each pose is captured only once until hideCars hides them all.
 */
using UnityEngine;

public class UITeachCarShadows : MonoBehaviour {

    public UITeachACar[] m_Cars;
	
	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < m_Cars.Length; i++)
        {
            m_Cars[i].gameObject.SetActive(false);
        }
	}

    public void showCar(int index, UICarController carcontroller)
    {
        if (index >= m_Cars.Length)
            return;

        if (m_Cars[index].gameObject.activeSelf)
            return;

        m_Cars[index].updateBodyAndWhells(carcontroller);
        m_Cars[index].gameObject.SetActive(true);
    }

    public void hideCars()
    {
        for (int i = 0; i < m_Cars.Length; i++)
        {
            if (m_Cars[i].gameObject.activeSelf)
            {
                m_Cars[i].gameObject.SetActive(false);
            }
        }
    }
}
