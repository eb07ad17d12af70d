/*
 * Runs a sequence of child PathCirclePoint components as a path. Awake collects the points, links
 * each one back to this manager, shows the first as enabled and the rest as disabled, and numbers
 * them in order. SendInformation hides the point it is given and enables the next, so the active
 * point moves forward one step at a time. Update makes the green material's tint alpha pulse
 * between 0 and 1.
 */
using UnityEngine;

/// <summary>
/// Ai path circle manager.
/// </summary>
public class PathCircleManager : MonoBehaviour {
	public Material m_MatGreen;
	public Material m_MatRed;

	/// <summary>
	/// Signed alpha change per second; its sign flips at each bound.
	/// </summary>
	private float speedAlpha;
	public float speedAlphaMAX=2;
	private float rotationAngle;
	private PathCirclePoint[] pathPoints;

	//路径显示
	private static bool isEnable=true;
	private static PathCircleManager _instance;

	public static PathCircleManager instance{
		get{
			
			return _instance;
		}
		
	}
	public static bool IsEnable{
		get{return isEnable; }
		set{isEnable = value;}
		
	}

	public float RotationAngle{
		get{return rotationAngle; }
		set{this.rotationAngle = value;}
		
	}
	void Awake(){
		_instance = this;
		speedAlpha=speedAlphaMAX;
		pathPoints = this.transform.GetComponentsInChildren<PathCirclePoint>();
		for(int i = 0; i < pathPoints.Length; i++){//每个3D箭头
			pathPoints[i].PathCircleManager = this;
			if(i == 0){
				pathPoints[i].ReplacePathPointState(PathCirclePoint.State.ShowAndEnabled);//3d箭头状态
			}else{
				pathPoints[i].ReplacePathPointState(PathCirclePoint.State.ShowAndDisabled);
			}
			pathPoints[i].PathIndex = i;
		}
		// Alpha starts at 1 with a positive rate, so the first Update clamps and reverses it. With
		// speedAlphaMAX 2, each fade lasts 0.5 s.
		Color pa = m_MatGreen.GetColor("_TintColor");
		pa.a=1;
		m_MatGreen.SetColor("_TintColor",pa);
	}

	public void ReplacePathPint(PathCirclePoint pathPoint,PathCirclePoint.State state){
		switch(state){
		case PathCirclePoint.State.ShowAndDisabled:
			pathPoint.enabled = true;
			break;
		case PathCirclePoint.State.ShowAndEnabled:
			pathPoint.enabled = true;
			break;
		}
		pathPoint.ReplacePathPointState(state);
	}

	/// <summary>
	/// 根据物体位置判断是否需要更换3D箭头的显示順序
	/// </summary>
	/// <param name="pathIndex">Path index.</param>
	public void SendInformation(int pathIndex){
		pathPoints[pathIndex].ReplacePathPointState(PathCirclePoint.State.Hidden);
		// When pathIndex is the last point, it is only hidden.
		if(pathPoints.Length-1 > pathIndex){
			pathPoints[pathIndex+1].ReplacePathPointState(PathCirclePoint.State.ShowAndEnabled);
		}
	}

	void Update(){
		Color pa = m_MatGreen.GetColor("_TintColor");
		pa.a += speedAlpha*Time.deltaTime;
		if(pa.a>1){
			pa.a=1f;
			speedAlpha=-speedAlphaMAX;
		}
		if(pa.a<0){
			pa.a=0f;
			speedAlpha=speedAlphaMAX;
		}
		m_MatGreen.SetColor("_TintColor",pa);
		

	}
}
