using UnityEngine;

/// <summary>
/// Steer buttons: a pair of arrows side by side; the held finger lights the arrow of the half it
/// is on, following it across until it lifts.
/// </summary>
public class HandDragTurn : MonoBehaviour {
	public bool IsEnable{
		get{return isEnable;}
		set{isEnable=value;}
	}
	bool isEnable=true;


	public bool showDebugArea = true;

	//state
	public bool isActivated=true;//when the control is available

	//Size and position
	public int guiDepth=0;
	public float pointx = 1.2f;//the distance to the side screen border
	public float pointy = 0.6f;//the distance to the bottom screen border
	public float width=1.6f;
	public float height=0.6f;

	public Texture2D leftTexture;
	public Texture2D rightTexture;
	private Color texColor;

	//rects
	public Rect turnRect;//touch response area, both arrows
	private Rect leftRect;
	private Rect rightRect;

	public bool isDraged;
	public int FingerIndex=-1;//the finger index who is holding an arrow
	private float turn;//-1 left, 1 right, 0 none


	void Awake () {
		SetRect();
	}

	/// <summary>
	/// Resets the rects; pointx follows the wheel's side.
	/// </summary>
	public void SetRect() {
		// Big screens use twice the scale, as the other controls do.
		var tmpDpi = MathTools.IsBigScreen() ? MathTools.dpi*2 : MathTools.dpi;
		turnRect.height = height * tmpDpi;
		turnRect.width = width * tmpDpi;
		if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
			turnRect.x=pointx*tmpDpi-turnRect.width*0.5f;
		}else{
			//pointx is the position to the right border
			turnRect.x=Screen.width-pointx*tmpDpi-turnRect.width*0.5f;
		}
		turnRect.y=Screen.height-pointy*tmpDpi-turnRect.height*0.5f;
		leftRect = new Rect(turnRect.x, turnRect.y, turnRect.width*0.5f, turnRect.height);
		rightRect = new Rect(turnRect.x+turnRect.width*0.5f, turnRect.y, turnRect.width*0.5f, turnRect.height);
	}

	void OnEnable(){
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	void OnDisable(){
		UnsubscribeEvent();
	}
	void OnDestroy(){
		UnsubscribeEvent();
	}
	private void UnsubscribeEvent(){
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}

	void On_TouchStart(Gesture gesture){
		if(gesture.IsInRect(turnRect,true) && IsEnable && isActivated){
			FingerIndex=gesture.fingerIndex;
			isDraged=true;
			On_TouchDown(gesture);
		}
	}

	void On_TouchDown(Gesture gesture){
		if(IsEnable && isActivated && gesture.fingerIndex == FingerIndex){
			turn = gesture.position.x < turnRect.x+turnRect.width*0.5f ? -1 : 1;
		}
	}

	void On_TouchUp(Gesture gesture){
		if (isActivated && gesture.fingerIndex == FingerIndex) {
			FingerIndex = -1;
			isDraged = false;
			turn = 0;
		}
	}

	void OnGUI() {
		if(IsEnable){
			GUI.depth = guiDepth;
			if(showDebugArea && Application.isEditor){
				GUI.Box(turnRect, "");
			}
			texColor = GUI.color;
			float alpha = isActivated ? PlayerControlConfig.minAlpha : PlayerControlConfig.NotActivatedAlpha;
			if(leftTexture){
				GUI.color = new Color(texColor.r,texColor.g,texColor.b,turn<0 ? PlayerControlConfig.maxAlpha : alpha);
				GUI.DrawTexture(leftRect,leftTexture);
			}
			if(rightTexture){
				GUI.color = new Color(texColor.r,texColor.g,texColor.b,turn>0 ? PlayerControlConfig.maxAlpha : alpha);
				GUI.DrawTexture(rightRect,rightTexture);
			}
			GUI.color = texColor;
		}
	}
}
