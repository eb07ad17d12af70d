using UnityEngine;

/// <summary>
/// Steering by tilting the device like a wheel; outputValue runs from -1 (left) to 1 (right).
/// </summary>
public class TiltInput : MonoBehaviour {
	public bool IsEnable{
		get{return isEnable;}
		set{isEnable=value;
		if(!value){
			outputValue=0;
		}
		}
	}
	bool isEnable=true;

	/// <summary>
	/// Full lock at a tilt of about 30° (sin 30° = 0.5).
	/// </summary>
	private float sensitivity = 2f;

	public float outputValue;

	public float OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}
	}

	void Update () {
		if(IsEnable){
			// Held in landscape, turning the device clockwise moves gravity towards its -y axis.
			outputValue = Mathf.Clamp(-Input.acceleration.y * sensitivity, -1f, 1f);
		}
	}
}
