/*
 * Horizontal bar whose filled image is resized to value times m_FullLength, with value clamped to
 * 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyProgressBar : MonoBehaviour
{
	public float value
	{
		get
		{
			return this.m_Value;
		}
		set
		{
			this.m_Value = Mathf.Clamp01(value);
			// Only width changes; e.g. full length 400 and value 0.25 give width 100.
			this.m_ImageFull.rectTransform.sizeDelta = new Vector2(this.m_Value * this.m_FullLength, this.m_ImageFull.rectTransform.sizeDelta.y);
		}
	}

	private void Awake()
	{
		if (this.m_FullLength == 0f)
		{
			// Zero means no length was set, so the empty image's width is used.
			this.m_FullLength = this.m_ImageEmpty.rectTransform.sizeDelta.x;
		}
		this.value = this.m_Value;
	}

	public Image m_ImageEmpty;

	public Image m_ImageFull;

	public float m_FullLength;

	public float m_Value;
}
