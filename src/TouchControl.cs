using UnityEngine;

/// <summary>
/// What the touch controls share: the switches, the place in inches from the screen borders, the
/// finger that holds the control through EasyTouch and the fade of the textures.
/// </summary>
public abstract class TouchControl : MonoBehaviour {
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
	public float pointx;//the distance to the side screen border
	public float pointy;//the distance to the bottom screen border
	public float width;
	public float height;

	protected float texAlpha = 1f;
	protected Color texColor;

	public bool isDraged;

	protected TouchControl(float pointx, float pointy, float width, float height){
		this.pointx = pointx;
		this.pointy = pointy;
		this.width = width;
		this.height = height;
	}

	protected abstract Rect TouchRect{get;}//the touch response area
	protected abstract int Finger{get;set;}//the finger index who holds the control, -1 for none

	/// <summary>
	/// The rect of width x height centred pointx from the left border (the right one when fromRight)
	/// and pointy from the bottom one.
	/// </summary>
	protected Rect PlaceRect(bool fromRight) {
		// Big screens use twice the scale, as the other controls do.
		var tmpDpi = MathTools.IsBigScreen() ? MathTools.dpi*2 : MathTools.dpi;
		Rect rect = new Rect(0, 0, width * tmpDpi, height * tmpDpi);
		if(fromRight){
			rect.x=Screen.width-pointx*tmpDpi-rect.width*0.5f;
		}else{
			rect.x=pointx*tmpDpi-rect.width*0.5f;
		}
		rect.y=Screen.height-pointy*tmpDpi-rect.height*0.5f;
		return rect;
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
		if(gesture.IsInRect(TouchRect,true) && IsEnable && isActivated){
			Finger=gesture.fingerIndex;
			isDraged=true;
			TouchStart(gesture);
		}
	}

	void On_TouchDown(Gesture gesture){
		if(IsEnable && isActivated && gesture.fingerIndex == Finger){
			float alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			texAlpha = Mathf.Min(texAlpha+alphaChanged, PlayerControlConfig.maxAlpha);
			TouchDown(gesture);
		}
	}

	void On_TouchUp(Gesture gesture){
		if (gesture.fingerIndex == Finger) {
			Finger = -1;
			isDraged = false;
			TouchUp();
		}
	}

	protected abstract void TouchStart(Gesture gesture);
	protected abstract void TouchDown(Gesture gesture);
	protected abstract void TouchUp();

	/// <summary>
	/// Every frame while no finger holds the control, after the fade.
	/// </summary>
	protected virtual void Released(){
	}

	void LateUpdate() {
		if(IsEnable && !isDraged){
			float alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			texAlpha = Mathf.Max(texAlpha-alphaChanged, PlayerControlConfig.minAlpha);
			Released();
		}
	}

	/// <summary>
	/// Draws the textures; GUI.color is texColor at texAlpha, texColor is put back after.
	/// </summary>
	protected abstract void DrawTextures();

	void OnGUI() {
		if(IsEnable){
			GUI.depth = guiDepth;
			if(showDebugArea && Application.isEditor){
				GUI.Box(TouchRect, "");
			}
			if(!isActivated && Application.isPlaying){
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
			}
			texColor = GUI.color;
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
			DrawTextures();
			GUI.color = texColor;
		}
	}
}
