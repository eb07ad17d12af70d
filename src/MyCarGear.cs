using UnityEngine;

/// <summary>
/// Gear lever: the knob is dragged along its track and, once released, snaps to the nearer end,
/// top Forword and bottom Back; a change of gear by touch raises On_ChangeGear.
/// </summary>
public class MyCarGear : TouchControl {
	public Texture2D gearTexture;//the knob texture
	public Texture2D bgTexture;//the track texture

	//rects
	public Rect gearBGRect;//track, also the touch response area
	public Rect gearDragRect;//knob

	public int gearFingerIndex=-1;//the finger index who is dragging the lever

	public AutoMaticState outputValue = AutoMaticState.Forword;

	public delegate void ChangeGearHandler(CHANGEGEARSTATE gearState);
	public static event ChangeGearHandler On_ChangeGear;

	public AutoMaticState OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}
	}

	public MyCarGear() : base(0.6f, 1.3f, 0.3f, 0.7f) {
	}

	protected override Rect TouchRect{
		get{return gearBGRect;}
	}
	protected override int Finger{
		get{return gearFingerIndex;}
		set{gearFingerIndex=value;}
	}


	void Awake () {
		texAlpha = PlayerControlConfig.minAlpha;
		setRect();
	}

	/// <summary>
	/// Resets the rect of the lever; pointx follows the pedal's side.
	/// </summary>
	public void setRect() {
		gearBGRect = PlaceRect(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl);
		gearDragRect.width = gearBGRect.width;
		gearDragRect.height = gearBGRect.height*0.4f;
		gearDragRect.x = gearBGRect.x;
		PlaceKnob();
	}

	protected override void TouchStart(Gesture gesture){
		MoveKnob(gesture);
	}

	protected override void TouchDown(Gesture gesture){
		MoveKnob(gesture);
	}

	protected override void TouchUp(){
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
	protected override void Released() {
		PlaceKnob();
	}

	protected override void DrawTextures() {
		if(bgTexture){
			GUI.DrawTexture(gearBGRect,bgTexture);
		}
		if(gearTexture){
			GUI.DrawTexture(gearDragRect,gearTexture);
		}
	}
}
