using UnityEngine;

public class BreakDestroy : MonoBehaviour {
    public bool destroy;

	// Use this for initialization
	void Start () {
	}
	
    public void Destroy( )
    {
        Destroy(gameObject);
    }
	// Update is called once per frame
	public void Update () {
        if(destroy)
        {
            Invoke("Destroy", 1);
            destroy = false;
        }
	}
}
