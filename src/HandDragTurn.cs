using UnityEngine;

/// <summary>
/// Steer buttons: a pair of arrows side by side; the held finger lights the arrow of the half it
/// is on, following it across until it lifts.
/// </summary>
public class HandDragTurn : TouchControl {
	public Texture2D leftTexture;
	public Texture2D rightTexture;

	//rects
	public Rect turnRect;//touch response area, both arrows
	private Rect leftRect;
	private Rect rightRect;

	public int FingerIndex=-1;//the finger index who is holding an arrow
	private float turn;//-1 left, 1 right, 0 none

	public HandDragTurn() : base(1.2f, 0.6f, 1.6f, 0.6f) {
	}

	protected override Rect TouchRect{
		get{return turnRect;}
	}
	protected override int Finger{
		get{return FingerIndex;}
		set{FingerIndex=value;}
	}


	void Awake () {
		SetRect();
	}

	/// <summary>
	/// Resets the rects; pointx follows the wheel's side.
	/// </summary>
	public void SetRect() {
		turnRect = PlaceRect(PlayerControlConfig.playerControlDirection!=PlayerControlConfig.ConttrolDirection.rightControl);
		leftRect = new Rect(turnRect.x, turnRect.y, turnRect.width*0.5f, turnRect.height);
		rightRect = new Rect(turnRect.x+turnRect.width*0.5f, turnRect.y, turnRect.width*0.5f, turnRect.height);
	}

	protected override void TouchStart(Gesture gesture){
		TouchDown(gesture);
	}

	protected override void TouchDown(Gesture gesture){
		turn = gesture.position.x < turnRect.x+turnRect.width*0.5f ? -1 : 1;
	}

	protected override void TouchUp(){
		turn = 0;
	}

	/// <summary>
	/// The arrows keep their own alphas: the held one at maxAlpha, the other as the state says.
	/// </summary>
	protected override void DrawTextures() {
		float alpha = isActivated ? PlayerControlConfig.minAlpha : PlayerControlConfig.NotActivatedAlpha;
		if(leftTexture){
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,turn<0 ? PlayerControlConfig.maxAlpha : alpha);
			GUI.DrawTexture(leftRect,leftTexture);
		}
		if(rightTexture){
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,turn>0 ? PlayerControlConfig.maxAlpha : alpha);
			GUI.DrawTexture(rightRect,rightTexture);
		}
	}
}
