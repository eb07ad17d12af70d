using UnityEngine;

/// <summary>
/// Brake button: a touch presses it at PlayerControlConfig.MinBrakeValue, holding it presses
/// down to 1 in about 0.2 s, lifting the finger releases it to 0.
/// </summary>
public class MyCarBrake : MonoBehaviour {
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
	public float pointy = 0.5f;//the distance to the bottom screen border
	public float width=0.5f;
	public float height=0.5f;

	public Texture2D brakeTexture;
	private float texAlpha = 1f;
	private Color texColor;

	public Rect brakeRect;//texture rect, also the touch response area

	public bool isDraged;
	public int brakeFingerIndex=-1;//the finger index who is pressing the brake

	public float outputValue = 0f;//0-1

	public delegate void BrakeHandler();
	public static event BrakeHandler On_Brake;
	public static event BrakeHandler On_BrakeUp;

	public float OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}
	}


	void Awake () {
		texAlpha = PlayerControlConfig.minAlpha;
		setRect();
	}

	/// <summary>
	/// Resets the rect of the button; pointx follows the pedal's side.
	/// </summary>
	public void setRect() {
		// Big screens use twice the scale, as the other controls do.
		var tmpDpi = MathTools.IsBigScreen() ? MathTools.dpi*2 : MathTools.dpi;
		brakeRect.height = height * tmpDpi;
		brakeRect.width = width * tmpDpi;
		if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
			//pointx is the position to the right border
			brakeRect.x=Screen.width-pointx*tmpDpi-brakeRect.width*0.5f;
		}else{
			brakeRect.x=pointx*tmpDpi-brakeRect.width*0.5f;
		}
		brakeRect.y=Screen.height-pointy*tmpDpi-brakeRect.height*0.5f;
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
		if(gesture.IsInRect(brakeRect,true) && IsEnable && isActivated){
			brakeFingerIndex=gesture.fingerIndex;
			isDraged=true;
			outputValue = PlayerControlConfig.MinBrakeValue;
			if(On_Brake != null){
				On_Brake();
			}
		}
	}

	void On_TouchDown(Gesture gesture){
		if(IsEnable && isActivated && gesture.fingerIndex == brakeFingerIndex){
			float alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			texAlpha = Mathf.Min(texAlpha+alphaChanged, PlayerControlConfig.maxAlpha);
			outputValue = Mathf.MoveTowards(outputValue, 1f, (1f-PlayerControlConfig.MinBrakeValue) * Time.deltaTime*5);
		}
	}

	void On_TouchUp(Gesture gesture){
		if (isActivated && gesture.fingerIndex == brakeFingerIndex) {
			brakeFingerIndex = -1;
			isDraged = false;
			outputValue = 0;
			if(On_BrakeUp != null){
				On_BrakeUp();
			}
		}
	}

	/// <summary>
	/// Only the fade runs here: while released the output keeps what callers set (demos, game over).
	/// </summary>
	void LateUpdate() {
		if(IsEnable && !isDraged){
			float alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			texAlpha = Mathf.Max(texAlpha-alphaChanged, PlayerControlConfig.minAlpha);
		}
	}

	void OnGUI() {
		if(IsEnable){
			GUI.depth = guiDepth;
			if(showDebugArea && Application.isEditor){
				GUI.Box(brakeRect, "");
			}
			if(!isActivated && Application.isPlaying){
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
			}
			if(brakeTexture){
				texColor = GUI.color;
				GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
				GUI.DrawTexture(brakeRect,brakeTexture);
				GUI.color = texColor;
			}
		}
	}
}
