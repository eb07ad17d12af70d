using UnityEngine;

/// <summary>
/// Marker shown for one route point; its colour comes from the manager's red and green materials,
/// so PathCircleManager must be assigned before a shown state is set.
/// </summary>
public class PathCirclePoint : MonoBehaviour {
	public enum State{ShowAndDisabled,ShowAndEnabled,Hidden}

	int pathIndex;
	private PathCircleManager pathCircleManager;

	State state;

	/// <summary>
	/// Gets or sets the index of the path. 路径点索引
	/// </summary>
	/// <value>The index of the path.</value>
	public int PathIndex{
		get{ 
			return pathIndex;
		}
		set{
			pathIndex = value;
		}
	}

	public PathCircleManager PathCircleManager{
		get{
			return pathCircleManager;
		}
		set{
			pathCircleManager = value;
		}
	}

	public State pointState{
		get{
			return state;
		}
		// Assigning always reapplies the renderer, even when the new state equals the current one.
		set{
			ReplacePathPointState (value);
		}
	}


	/// <summary>
	/// Replaces the state of the path point. 
	/// </summary>
	/// <param name="_state">_state.</param>
	public void ReplacePathPointState(State _state){
		state = _state;
		switch (state) {
		case State.Hidden:
			SetHidden ();
			break;
		case State.ShowAndDisabled:
			SetShowAndDisabled ();
			break;
		case State.ShowAndEnabled:
			SetShowAndEnabled ();
			break;
		}
	}

	/// <summary>
	/// Hiding only turns the renderer off and keeps the material, so the next shown state sets it
	/// again.
	/// </summary>
	protected void SetHidden(){
        gameObject.GetComponent<Renderer>().enabled = false;
	}
	
	protected void SetShowAndEnabled(){
		// sharedMaterial swaps the asset without creating a per-instance copy, so every point
		// using it shares that material.
		gameObject.GetComponent<Renderer>().sharedMaterial = pathCircleManager.m_MatGreen;
		gameObject.GetComponent<Renderer>().enabled = true;
	}

	protected void SetShowAndDisabled(){
		gameObject.GetComponent<Renderer>().sharedMaterial = pathCircleManager.m_MatRed;
		gameObject.GetComponent<Renderer>().enabled = true;
	}


	// The player's car body reaching the green circle moves the route on; red ones wait their turn.
	void OnTriggerEnter(Collider other){
		if (state == State.ShowAndEnabled && other.gameObject.name.Equals("Cube-Body")
			&& other.transform.root.gameObject.layer == LayerMask.NameToLayer("PlayerCar")) {
			pathCircleManager.SendInformation(pathIndex);
		}
	}
}
