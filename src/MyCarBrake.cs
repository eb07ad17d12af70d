using UnityEngine;

/// <summary>
/// Brake button: a touch presses it at PlayerControlConfig.MinBrakeValue, holding it presses
/// down to 1 in about 0.2 s, lifting the finger releases it to 0.
/// </summary>
public class MyCarBrake : TouchControl {
	public Texture2D brakeTexture;

	public Rect brakeRect;//texture rect, also the touch response area

	public int brakeFingerIndex=-1;//the finger index who is pressing the brake

	public float outputValue = 0f;//0-1

	public delegate void BrakeHandler();
	public static event BrakeHandler On_Brake;
	public static event BrakeHandler On_BrakeUp;

	public float OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}
	}

	public MyCarBrake() : base(0.6f, 0.5f, 0.5f, 0.5f) {
	}

	protected override Rect TouchRect{
		get{return brakeRect;}
	}
	protected override int Finger{
		get{return brakeFingerIndex;}
		set{brakeFingerIndex=value;}
	}


	void Awake () {
		texAlpha = PlayerControlConfig.minAlpha;
		setRect();
	}

	/// <summary>
	/// Resets the rect of the button; pointx follows the pedal's side.
	/// </summary>
	public void setRect() {
		brakeRect = PlaceRect(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl);
	}

	protected override void TouchStart(Gesture gesture){
		outputValue = PlayerControlConfig.MinBrakeValue;
		if(On_Brake != null){
			On_Brake();
		}
	}

	protected override void TouchDown(Gesture gesture){
		outputValue = Mathf.MoveTowards(outputValue, 1f, (1f-PlayerControlConfig.MinBrakeValue) * Time.deltaTime*5);
	}

	/// <summary>
	/// Released, only the fade runs: the output keeps what callers set (demos, game over).
	/// </summary>
	protected override void TouchUp(){
		outputValue = 0;
		if(On_BrakeUp != null){
			On_BrakeUp();
		}
	}

	protected override void DrawTextures() {
		if(brakeTexture){
			GUI.DrawTexture(brakeRect,brakeTexture);
		}
	}
}
