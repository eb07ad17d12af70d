using UnityEngine;

/// <summary>
/// Vertical hand slider: the knob follows the finger along its track; outputValue runs from -1
/// (bottom) through 0 (middle) to 1 (top) and goes back to 0 when the finger lifts.
/// </summary>
public class HandDrag : MonoBehaviour {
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
	public float pointx = 1.4f;//the distance to the side screen border
	public float pointy = 0.9f;//the distance to the bottom screen border
	public float width=0.4f;
	public float height=1f;

	public Texture2D handTexture;//the knob texture
	public Texture2D bgTexture;//the track texture
	private float texAlpha = 1f;
	private Color texColor;

	//rects
	public Rect handBGRect;//track, also the touch response area
	public Rect handDragRect;//knob

	public bool isDraged;
	public int FingerIndex=-1;//the finger index who is dragging the knob

	public float outputValue = 0f;//-1..1

	public float OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}
	}


	void Awake () {
		texAlpha = PlayerControlConfig.minAlpha;
		SetRect();
	}

	/// <summary>
	/// Resets the rect of the slider; pointx follows the pedal's side.
	/// </summary>
	public void SetRect() {
		// Big screens use twice the scale, as the other controls do.
		var tmpDpi = MathTools.IsBigScreen() ? MathTools.dpi*2 : MathTools.dpi;
		handBGRect.height = height * tmpDpi;
		handBGRect.width = width * tmpDpi;
		if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
			//pointx is the position to the right border
			handBGRect.x=Screen.width-pointx*tmpDpi-handBGRect.width*0.5f;
		}else{
			handBGRect.x=pointx*tmpDpi-handBGRect.width*0.5f;
		}
		handBGRect.y=Screen.height-pointy*tmpDpi-handBGRect.height*0.5f;

		handDragRect.width = handBGRect.width;
		handDragRect.height = handBGRect.width;
		handDragRect.x = handBGRect.x;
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
		if(gesture.IsInRect(handBGRect,true) && IsEnable && isActivated){
			FingerIndex=gesture.fingerIndex;
			isDraged=true;
			MoveKnob(gesture);
		}
	}

	void On_TouchDown(Gesture gesture){
		if(IsEnable && isActivated && gesture.fingerIndex == FingerIndex){
			float alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			texAlpha = Mathf.Min(texAlpha+alphaChanged, PlayerControlConfig.maxAlpha);
			MoveKnob(gesture);
		}
	}

	void On_TouchUp(Gesture gesture){
		if (isActivated && gesture.fingerIndex == FingerIndex) {
			FingerIndex = -1;
			isDraged = false;
			outputValue = 0;
			PlaceKnob();
		}
	}

	/// <summary>
	/// Centres the knob under the finger inside the track and reads the value from it.
	/// </summary>
	void MoveKnob(Gesture gesture){
		float travel = (handBGRect.height-handDragRect.height)*0.5f;
		float middle = handBGRect.y+handBGRect.height*0.5f;
		// EasyTouch y grows upward and GUI y downward, so up the screen is positive here.
		float offset = Mathf.Clamp(middle-(Screen.height-gesture.position.y), -travel, travel);
		outputValue = travel > 0 ? offset/travel : 0;
		PlaceKnob();
	}

	void PlaceKnob(){
		float travel = (handBGRect.height-handDragRect.height)*0.5f;
		handDragRect.y = handBGRect.y+travel-Mathf.Clamp(outputValue,-1f,1f)*travel;
	}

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
				GUI.Box(handBGRect, "");
			}
			if(!isActivated && Application.isPlaying){
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
			}
			texColor = GUI.color;
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
			if(bgTexture){
				GUI.DrawTexture(handBGRect,bgTexture);
			}
			if(handTexture){
				GUI.DrawTexture(handDragRect,handTexture);
			}
			GUI.color = texColor;
		}
	}
}
