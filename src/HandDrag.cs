using UnityEngine;

/// <summary>
/// Vertical hand slider: the knob follows the finger along its track; outputValue runs from -1
/// (bottom) through 0 (middle) to 1 (top) and goes back to 0 when the finger lifts.
/// </summary>
public class HandDrag : TouchControl {
	public Texture2D handTexture;//the knob texture
	public Texture2D bgTexture;//the track texture

	//rects
	public Rect handBGRect;//track, also the touch response area
	public Rect handDragRect;//knob

	public int FingerIndex=-1;//the finger index who is dragging the knob

	public float outputValue = 0f;//-1..1

	public float OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}
	}

	public HandDrag() : base(1.4f, 0.9f, 0.4f, 1f) {
	}

	protected override Rect TouchRect{
		get{return handBGRect;}
	}
	protected override int Finger{
		get{return FingerIndex;}
		set{FingerIndex=value;}
	}


	void Awake () {
		texAlpha = PlayerControlConfig.minAlpha;
		SetRect();
	}

	/// <summary>
	/// Resets the rect of the slider; pointx follows the pedal's side.
	/// </summary>
	public void SetRect() {
		handBGRect = PlaceRect(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl);
		handDragRect.width = handBGRect.width;
		handDragRect.height = handBGRect.width;
		handDragRect.x = handBGRect.x;
		PlaceKnob();
	}

	protected override void TouchStart(Gesture gesture){
		MoveKnob(gesture);
	}

	protected override void TouchDown(Gesture gesture){
		MoveKnob(gesture);
	}

	protected override void TouchUp(){
		outputValue = 0;
		PlaceKnob();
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

	protected override void Released() {
		PlaceKnob();
	}

	protected override void DrawTextures() {
		if(bgTexture){
			GUI.DrawTexture(handBGRect,bgTexture);
		}
		if(handTexture){
			GUI.DrawTexture(handDragRect,handTexture);
		}
	}
}
