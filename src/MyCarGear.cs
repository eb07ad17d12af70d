using UnityEngine;

/// <summary>
/// Gear lever: the knob is dragged along its track and, once released, snaps to the nearer end,
/// top Forword and bottom Back; a change of gear by touch raises On_ChangeGear.
/// </summary>
public class MyCarGear : MonoBehaviour {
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
	public float pointx = 0.6f;//the distance to the side screen border
	public float pointy = 1.3f;//the distance to the bottom screen border
	public float width=0.3f;
	public float height=0.7f;

	public Texture2D gearTexture;//the knob texture
	public Texture2D bgTexture;//the track texture
	private float texAlpha = 1f;
	private Color texColor;

	//rects
	public Rect gearBGRect;//track, also the touch response area
	public Rect gearDragRect;//knob

	public bool isDraged;
	public int gearFingerIndex=-1;//the finger index who is dragging the lever

	public AutoMaticState outputValue = AutoMaticState.Forword;

	public delegate void ChangeGearHandler(CHANGEGEARSTATE gearState);
	public static event ChangeGearHandler On_ChangeGear;

	public AutoMaticState OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}
	}


	void Awake () {
		texAlpha = PlayerControlConfig.minAlpha;
		setRect();
	}

	/// <summary>
	/// Resets the rect of the lever; pointx follows the pedal's side.
	/// </summary>
	public void setRect() {
		// Big screens use twice the scale, as the other controls do.
		var tmpDpi = MathTools.IsBigScreen() ? MathTools.dpi*2 : MathTools.dpi;
		gearBGRect.height = height * tmpDpi;
		gearBGRect.width = width * tmpDpi;
		if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
			//pointx is the position to the right border
			gearBGRect.x=Screen.width-pointx*tmpDpi-gearBGRect.width*0.5f;
		}else{
			gearBGRect.x=pointx*tmpDpi-gearBGRect.width*0.5f;
		}
		gearBGRect.y=Screen.height-pointy*tmpDpi-gearBGRect.height*0.5f;

		gearDragRect.width = gearBGRect.width;
		gearDragRect.height = gearBGRect.height*0.4f;
		gearDragRect.x = gearBGRect.x;
		PlaceKnob();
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
		if(gesture.IsInRect(gearBGRect,true) && IsEnable && isActivated){
			gearFingerIndex=gesture.fingerIndex;
			isDraged=true;
			MoveKnob(gesture);
		}
	}

	void On_TouchDown(Gesture gesture){
		if(IsEnable && isActivated && gesture.fingerIndex == gearFingerIndex){
			float alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			texAlpha = Mathf.Min(texAlpha+alphaChanged, PlayerControlConfig.maxAlpha);
			MoveKnob(gesture);
		}
	}

	void On_TouchUp(Gesture gesture){
		if (isActivated && gesture.fingerIndex == gearFingerIndex) {
			gearFingerIndex = -1;
			isDraged = false;
			// The knob's centre above the track's middle selects Forword (GUI y grows downward).
			bool forword = gearDragRect.y+gearDragRect.height*0.5f < gearBGRect.y+gearBGRect.height*0.5f;
			AutoMaticState gear = forword ? AutoMaticState.Forword : AutoMaticState.Back;
			if(gear != outputValue){
				outputValue = gear;
				if(On_ChangeGear != null){
					On_ChangeGear(forword ? CHANGEGEARSTATE.Forword : CHANGEGEARSTATE.Back);
				}
			}
			PlaceKnob();
		}
	}

	/// <summary>
	/// Centres the knob under the finger, kept inside the track.
	/// </summary>
	void MoveKnob(Gesture gesture){
		float tmpGestureY=Screen.height-gesture.position.y;
		gearDragRect.y = Mathf.Clamp(tmpGestureY-gearDragRect.height*0.5f,
			gearBGRect.y, gearBGRect.y+gearBGRect.height-gearDragRect.height);
	}

	/// <summary>
	/// Puts the knob at the end of the current gear; Length (no gear) sits in the middle.
	/// </summary>
	void PlaceKnob(){
		float top = gearBGRect.y;
		float bottom = gearBGRect.y+gearBGRect.height-gearDragRect.height;
		switch(outputValue){
			case AutoMaticState.Forword: gearDragRect.y = top; break;
			case AutoMaticState.Back: gearDragRect.y = bottom; break;
			default: gearDragRect.y = (top+bottom)*0.5f; break;
		}
	}

	/// <summary>
	/// While released the knob follows the gear, which keys and demos also set.
	/// </summary>
	void LateUpdate() {
		if(IsEnable && !isDraged){
			float alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			texAlpha = Mathf.Max(texAlpha-alphaChanged, PlayerControlConfig.minAlpha);
			PlaceKnob();
		}
	}

	void OnGUI() {
		if(IsEnable){
			GUI.depth = guiDepth;
			if(showDebugArea && Application.isEditor){
				GUI.Box(gearBGRect, "");
			}
			if(!isActivated && Application.isPlaying){
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
			}
			texColor = GUI.color;
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
			if(bgTexture){
				GUI.DrawTexture(gearBGRect,bgTexture);
			}
			if(gearTexture){
				GUI.DrawTexture(gearDragRect,gearTexture);
			}
			GUI.color = texColor;
		}
	}
}
