/*
 * Step message panel, hidden on Awake. showMessage localizes the key Demo_<lesson>_<step>, which
 * follows the same pattern as the voice clip name, then shows the panel and resets its look.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDemoLayerMessage : MonoBehaviour
{
	public UILocalize		m_Localize;
	private RectTransform	m_RectTransform;

	void Awake ()
	{
		m_RectTransform = GetComponent<RectTransform>();
		gameObject.SetActive (false);
		Debug.Log("transform.localScale.y = " + m_RectTransform.sizeDelta.y);
    }

    void Start()
    {
    }

	void Update ()
	{

	}

	public void showMessage (int step)
	{
		m_Localize.key = "Demo_" + GameConfig.nTeachIndex + "_" + step;
        m_Localize.OnLocalize();
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive (true);
		}

		// Alpha
		CanvasRenderer cr = gameObject.GetComponent<CanvasRenderer>();
		// The panel sits at 200/255 alpha and the text is fully opaque; disabling any TweenAlpha
		// stops a fade from overriding these values.
		cr.SetAlpha (200.0f / 255.0f);
		m_Localize.GetComponent<CanvasRenderer>().SetAlpha (1.0f);

		TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
		if (ta)
		{
			ta.enabled = false;
		}
		TweenAlpha ta2 = m_Localize.GetComponent<TweenAlpha>();
		if (ta2)
		{
			ta2.enabled = false;
		}

		float time = m_RectTransform.anchoredPosition3D.y / m_RectTransform.sizeDelta.y * 0.3f;
		Debug.Log ("time = " + time);
	}
}
