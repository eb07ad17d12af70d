using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Test button that calls GameUIManager.OnCrash when clicked.
/// </summary>
public class Debug_Crash : MonoBehaviour
{

	// Use this for initialization
	void Start () 
	{
		// If there is no Button, the error is logged and the script does nothing.
		try
		{
            Button button = GetComponent<Button>();
			button.onClick.AddListener (onClick);
		}
		catch (System.Exception e)
		{
			Debug.LogError ("e = " + e);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void onClick ()
	{
		GameUIManager.instance.OnCrash();
    }
}
