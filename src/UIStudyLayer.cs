/*
 * Tutorial layer for the first level. Each frame a hand image moves up and a gear arrow grows by
 * SPEED until both reach their limits; then both snap back to their start values and the loop
 * repeats. Closing the layer starts play through GameUIManager.OnStart.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStudyLayer : MonoBehaviour {
    public Button   m_ButtonClose;
    public Image    m_ImageHand;
    public Image    m_ImageGearArrow;

    private const float MIN_ArrowY = 30f; //一档30f
    private const float MAX_ArrowY = 362f; //一档362f
    private const float MIN_HandY  = -43f;
    private const float MAX_HandY  = 280f; //上档280

    private const float SPEED      = 10f;

    void Awake () {
        try {
            m_ButtonClose.onClick.AddListener(onClickClose);
        } catch (System.Exception e) {
            Debug.LogError("e = " + e);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Steps are per frame, not per second: the hand passes 280 from -43 after 33 frames and
        // the arrow passes 362 from 30 after 34, so each loop lasts 34 frames.
        m_ImageHand.rectTransform.anchoredPosition = new Vector2(m_ImageHand.rectTransform.anchoredPosition.x, m_ImageHand.rectTransform.anchoredPosition.y+SPEED);
        m_ImageGearArrow.rectTransform.sizeDelta = new Vector2(m_ImageGearArrow.rectTransform.sizeDelta.x, m_ImageGearArrow.rectTransform.sizeDelta.y+SPEED);
        
        // Values above the limits are capped, so the test below holds only once both have arrived.
        float hand_y  = Mathf.Min(MAX_HandY,m_ImageHand.rectTransform.anchoredPosition.y);
        float arrow_y = Mathf.Min(MAX_ArrowY,m_ImageGearArrow.rectTransform.sizeDelta.y);

        if (hand_y >= MAX_HandY && arrow_y >= MAX_ArrowY) {
            startArrow();
        }
    }

    public void startArrow() {
        init();
    }

    private void init() {
        m_ImageHand.rectTransform.anchoredPosition = new Vector2(m_ImageHand.rectTransform.anchoredPosition.x, MIN_HandY);
        m_ImageGearArrow.rectTransform.sizeDelta = new Vector2(m_ImageGearArrow.rectTransform.sizeDelta.x, MIN_ArrowY);
    }

    public void onClickClose() {
        GameUIManager.instance.OnStart();
        // OnStart runs first, so the state is already Playing when the player is told the
        // animation is over.
        Player.Instance().OnAnimationOver();
    }
}
