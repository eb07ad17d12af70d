/*
 * Applies the isOPenFrontLight flag to the front-light object once, at Start, so changing the
 * property afterwards does not change the lights.
 */
using UnityEngine;

public class CarLightManager : MonoBehaviour
{
	public GameObject frontLights;
	public GameObject brakeLights;
	public GameObject rearLights;

    bool isOPenFrontLight = true;

    public bool IsOPenFrontLight
    {
        get
        {
            return isOPenFrontLight;
        }
        set
        {
            isOPenFrontLight = value;
        }
    }
	void Start()
	{
        if(isOPenFrontLight)
        {
            SetObjectActived(frontLights, true);
        }
        else
        {
            SetObjectActived(frontLights, false);
        }
	}

	void Update()
	{
	}

	void SetObjectActived(GameObject obj,bool b)
	{
		// A null or missing object is skipped, and SetActive runs only when the state differs.
		if (obj && obj.activeSelf != b)
		{
			obj.SetActive(b);
		}
	}
}
