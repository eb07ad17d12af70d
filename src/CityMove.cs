using UnityEngine;

/// <summary>
/// Every method is empty, so this component does nothing as shown.
/// </summary>
public class CityMove : MonoBehaviour {


	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
