/*
 * Shows the brake-light object while the touch brake input exceeds 0.1, and the reversing-light
 * object while the gear is Back; both start off. In Task mode, or with no TouchUIManager instance,
 * Update returns early and the lights keep their last state.
 */
using UnityEngine;

public class PlayerCarLights : MonoBehaviour {

	public GameObject m_BackLights;
	public GameObject m_BrakeLights;

	void Awake () {
		m_BackLights.gameObject.SetActive(false);	//关闭倒车尾灯
		m_BrakeLights.gameObject.SetActive(false);	//关闭刹车尾灯
	}
	
	void Start () {
	
	}
	
	void Update () {
		/*------不可察看汽车-----*/
		if(GameConfig.nGameMode == GameMode.Task){
			return;
		}
		if(TouchUIManager.Instance() == null){
			return;
		}
		/*----刹车尾灯-----*/
		if (TouchUIManager.Instance().getBrakeInput () > 0.1f) {
			// The activeSelf check calls SetActive only when the state actually changes.
			if (!m_BrakeLights.activeSelf) {
				m_BrakeLights.SetActive (true);
			} 
		} else {
			if(m_BrakeLights.activeSelf){
				m_BrakeLights.SetActive (false);
			}
		}
		/*----倒车尾灯-----*/
        if (TouchUIManager.Instance().getGearInput() == AutoMaticState.Back) {
			if(!m_BackLights.activeSelf){
				m_BackLights.SetActive(true);
			}
		}else{
			if(m_BackLights.activeSelf){
				m_BackLights.SetActive(false);
			}
		}
	}
}
