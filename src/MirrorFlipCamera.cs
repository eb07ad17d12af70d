/*
 * Passes its camera once to MathTools.MirrorFlipCamera, and inverts backface culling only while
 * this camera renders.
 */
using UnityEngine;

public class MirrorFlipCamera : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		MathTools.MirrorFlipCamera(GetComponent<Camera>());
	}

	void OnPreRender()
	{
		GL.SetRevertBackfacing(true);
	}
	
	void OnPostRender()
	{
		GL.SetRevertBackfacing(false);
	}
}
