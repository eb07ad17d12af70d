using UnityEngine;


/// <summary>
/// Myc arwheel .
/// </summary>
public class MyCarWheel : MonoBehaviour {
	public bool IsEnable{
		get{return isEnable;}
		set{isEnable=value;
		// Disabling centres the wheel (and its steering model) and zeroes the output straight
		// away, because LateUpdate stops running its return to centre.
		if(!value){
			if (SteerWheel!=null)
			{
				SteerWheel.Rotate(0, 0, -wheelAngle);
			}
			wheelAngle=0;
			outputValue=0;
		}
		}
	}
	bool isEnable=true;


	/// Toggles the advanced debugging features, only works in the editor
	public bool showDebugArea = true;

	//state
	public bool isActivated=true;//when the control is available
	public bool autoMaticRotary = true;//when your finger remove from the wheel,the wheel will restore
	public bool resetFingerExit;//if exit the finger that is controled

	public RotateDirection m_RotateDirection;

	//PApArgs
	public int guiDepth=0;//the depth of the widget
	public int wheelIndex = -1;//the finger index who is dragging the wheel
	public float pointx = 1f;//the distance to the side screen border 
	public float pointy = 1f;//the distance to the bottom screen border
	public float wheelRadius =1f;//in units, scaled by dpi
	private Rect wheelRect;//the rect area,the all area which can be catched and response.

	
	float texScale= 1f;
	private Rect DragRect;//The handle area,the small area

	public Texture2D currentTexture;//the texture on wheel
	private Vector2 wheelPivotPoint;//the center of the wheel
	private float wheelAngle;//rotated angle
	/// <summary>
	/// Steering limit each way in degrees; outputValue = wheelAngle / wheelRotate, so 270° of 540°
	/// reports 0.5.
	/// </summary>
	public float wheelRotate = 540;
	
	
	
	public bool isDraged;
	float alpha = 0.6f;
	
	private Vector2 prevPosition = Vector2.zero;
	
	public Transform SteerWheel;
	Color color;

	public delegate void ChangeWheelAngleHandler(RotateDirection rotateDirection,float angle);

	public static event MyCarWheel.ChangeWheelAngleHandler On_ChangeWheelAngle;


	public float outputValue;
	private float angle;
	private bool temp;
	private Vector2 pointOA=Vector2.zero;
	private Vector2 pointOB=Vector2.zero;
	private float sqrtOA=0;
	private float sqrtOB=0;
	private float tempa=0;
	private float qurtab=0;

	/// <summary>
	/// Overwritten every frame with 1080 * deltaTime, so the wheel returns at 1080°/s and a full
	/// 540° turn takes about 0.5 s.
	/// </summary>
	private float eachFrameRegenerationRate = 10f;
	
	public float OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}
		
	}


	void Awake() {
		texScale = (float)currentTexture.width / (float)currentTexture.height;

		setRect();//Initializa rect values
		

	}

	/// <summary>
	/// Sets the rect size and position.
	/// </summary>
	/// <param name="x">Distance x to the side border.</param>
	/// <param name="y">Distance y to the bottom border.</param>
	/// <param name="r">The radius.</param>
	public void setRect(float x, float y, float r) {
		pointx = x;//distance x to the side
		pointy = y;//distance y to the bottom
		wheelRadius = r;
		alpha = PlayerControlConfig.minAlpha;
		setRect();//Initializa rect values
	}
	/// <summary>
	/// Resets the rect of drag texture
	/// </summary>
	public void setRect() {
		//Calculate dpi
		var tmpDpi = MathTools.dpi;
		wheelRect.height = wheelRadius * tmpDpi*2;
		wheelRect.width = texScale * wheelRect.height;
		
		// Here the right-control setting measures pointx from the left edge, the opposite of the
		// pedal classes.
		if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
			wheelRect.x =pointx*tmpDpi-wheelRect.width*0.5f;
		}else{
			//pointx is the position to the right border,so we need to resert the value
			wheelRect.x=Screen.width-(pointx* tmpDpi)-wheelRect.width*0.5f;

		}
		//pointy is the position to the bottom border
		wheelRect.y=Screen.height-pointy* tmpDpi-wheelRect.width * 0.5f;
		// Big screens replace every value computed above, using twice the scale.
		if( MathTools.IsBigScreen()){//note--if the device is big screen,need to modify the control position
			
			wheelRect.height = wheelRadius * tmpDpi*4;
			wheelRect.width = texScale * wheelRect.height;
			
			if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
				wheelRect.x=pointx*tmpDpi*2-wheelRect.width*0.5f;
			}else{
				//pointx is the position to the right border,so we need to resert the value
				wheelRect.x=Screen.width-(pointx* tmpDpi)*2-wheelRect.width*0.5f;
				
			}
			//pointy is the position to the bottom border
			wheelRect.y=Screen.height-pointy* tmpDpi*2-wheelRect.width * 0.5f;
			
		}
		// The touchable area is 1.5 times the drawn wheel and shares its centre.
		DragRect.width = wheelRect.width * 1.5f;
		DragRect.height = wheelRect.height * 1.5f;
		DragRect.x = wheelRect.x + (wheelRect.width - DragRect.width) * 0.5f;
		DragRect.y = wheelRect.y + (wheelRect.height - DragRect.height) * 0.5f;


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
	/// <summary>
	/// Unsubscribes the event.
	/// </summary>
	private void UnsubscribeEvent(){
		EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(On_TouchStart);
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(On_TouchDown);
		EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(On_TouchUp);
		if(Application.isPlaying){
			EasyTouch.RemoveReservedArea(DragRect);
		}
	}

	/// <summary>
	/// Touch the drag event.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	void On_TouchStart(Gesture gesture){
		if(gesture.IsInRect(DragRect,true)){
			if(IsEnable && isActivated){//If the control is available
				// wheelPivotPoint is in GUI space with y down and is set only inside OnGUI, so it
				// is flipped here to compare with EasyTouch positions.
				Vector2 ptCenter = new Vector2(wheelPivotPoint.x, Screen.height-wheelPivotPoint.y);
				float  radius = Mathf.Floor(DragRect.width / 2f);
				// A touch counts only inside the circle inscribed in DragRect, not in the rect's
				// corners.
				if((gesture.position-ptCenter).sqrMagnitude < (radius * radius)){
					wheelIndex=gesture.fingerIndex;//find the finger index which control the wheel
					isDraged=true;//allow to rotate the wheel
					prevPosition = gesture.position;
				}
			}
		}
	}
	/// <summary>
	/// Touch the drag event.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	void On_TouchDown(Gesture gesture){

		if(IsEnable && isActivated){//If the control is available

			Vector2 ptCenter = new Vector2(wheelPivotPoint.x, Screen.height-wheelPivotPoint.y);
			float  radius = Mathf.Floor(DragRect.width / 2f);//how long is the radius
			//To response to the touch which affect the object of the wheel
			if(gesture.fingerIndex == wheelIndex )
			{
				// Parsed as (inside && resetFingerExit) || !resetFingerExit: when resetFingerExit
				// is set, moves outside the circle are ignored but the finger keeps the wheel.
				if((gesture.position-ptCenter).sqrMagnitude < (radius * radius) && resetFingerExit || !resetFingerExit){
					//Set the alpha value of wheel
					float alphaChanged;
					alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
					if((alpha+=alphaChanged)>PlayerControlConfig.maxAlpha){
						alpha=PlayerControlConfig.maxAlpha;
					}
					//Current angle of the gesture and the wheel's center
					angle = getAngleByPt(prevPosition, gesture.position);
					//Judge the directory of the rotation 
					temp = judgeConterClockWise(wheelPivotPoint, prevPosition, gesture.position);

					if (SteerWheel!=null)
					{
						// Undo the previous rotation before applying the new absolute one, because
						// Transform.Rotate adds to the current rotation.
						SteerWheel.Rotate(0, 0, -wheelAngle);
					}
					if(temp){//The wheel rotate to counter clock wise

							// Clamp to ±wheelRotate; a step that would pass the limit lands
							// exactly on it.
							if((wheelAngle-angle)>=-wheelRotate){
								wheelAngle -= angle;
								
							}else{
								wheelAngle =-wheelRotate;
							}


					}else{

							if((wheelAngle+angle)<= wheelRotate){
								wheelAngle += angle;
								
							}else{
								wheelAngle = wheelRotate;
							}


					}

					if (SteerWheel!=null)
					{
						SteerWheel.Rotate(0, 0,  wheelAngle);
					}

					// Movements of 0.1° or less keep the last direction, so jitter does not flip
					// it.
					if (angle>0.1f)
					{
						if(temp)
						{
							m_RotateDirection=RotateDirection.Left;
						}else{
							m_RotateDirection=RotateDirection.Right;
						}
					}

					float output=0;

					output = wheelAngle / (wheelRotate+0f);

					outputValue=output;

					//Notify all the observers
					if(On_ChangeWheelAngle != null){
						On_ChangeWheelAngle(m_RotateDirection,output);
					}
					
					// Angles are measured between successive frames, so this must follow every
					// handled move.
					prevPosition = gesture.position;//save the current position of finger
						}
				
			}//if(gesture.fingerIndex == wheelIndex... 

		}//if(IsEnable && isActivated) .. 

	}

	/// <summary>
	/// Touchs up event.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	void On_TouchUp(Gesture gesture){

		if (gesture.fingerIndex == wheelIndex) {
			wheelIndex = -1;
			isDraged = false;//if the wheel can be rotated

		}
	}



	/// <summary>
	/// Updates the UI.
	/// </summary>
	void LateUpdate() {	

		if(IsEnable){
			// With no finger on it, the wheel is returned toward 0 every frame and observers are
			// notified every frame, even at rest.
			if(!isDraged) {//Not be catched，用来实现自动回弹，当没有手指操作方向盘时，一直执行该段代码
				//Set alpha value
				/////////////////////////////过程透明度变化////////////////////////////////////
				if(alpha > PlayerControlConfig.minAlpha){
					float alphaChanged;
					alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
					if((alpha-=alphaChanged)<PlayerControlConfig.minAlpha){
						alpha = PlayerControlConfig.minAlpha;
					}
				}
				//Set rotation of wheel

				if (SteerWheel!=null)
				{
					SteerWheel.Rotate(0, 0, -wheelAngle);
				}
		//////////////////////////////自动回弹算法//////////////////////////////
				eachFrameRegenerationRate = 1080 * Time.deltaTime;//The wheel rotate determination value

				if( wheelAngle < 0){//当角度为负数时，即往左打方向盘时
					// Snaps to 0 rather than overshooting when the remaining angle is smaller than
					// one frame's step.
					if(wheelAngle + eachFrameRegenerationRate > 0){//正常情况下执行该语句回到中间，wheelAngle=wheelAngle+eachFrameRegenerationRate
						wheelAngle=0;
					}
					else{//长时间转向，没有人为作用时
						wheelAngle += eachFrameRegenerationRate;
						// While returning from a left turn the reported direction is Right, and
						// the reverse below.
						m_RotateDirection=RotateDirection.Right;
					}


				}
				if( wheelAngle > 0){
					if(wheelAngle - eachFrameRegenerationRate < 0){
						wheelAngle=0;
					}
				
				
					else{
						wheelAngle -= eachFrameRegenerationRate;
					m_RotateDirection=RotateDirection.Left;
					}


				}

				if (SteerWheel!=null)
				{
					SteerWheel.Rotate(0, 0, wheelAngle);
				}





				float output=0;

				output = wheelAngle / (wheelRotate+0f);

				outputValue=output;
				//Notify all the observers
				if(On_ChangeWheelAngle != null){
					On_ChangeWheelAngle(m_RotateDirection,output);
				}

			}//end if not drag ive regenerate the wheel rotation..
		}//end if is allowable to update rotation...

	}

	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI() {//界面显示，方向盘显示以及实时旋转是在GUI作用下产生的
		if(IsEnable){
			GUI.depth = guiDepth;

			if(currentTexture!=null){
				
				//debug area
				if(showDebugArea && Application.isEditor){
					GUI.Box(DragRect,"");
				}
				
				
				if(currentTexture != null){
					
					//Changing the alpha value according to states of activated
					//follow part because of the wheel will restore
					if(isActivated){
						if(Application.isPlaying){
							if(alpha<(PlayerControlConfig.minAlpha)){
								alpha = PlayerControlConfig.minAlpha;
							}
						}
					}else if(Application.isPlaying){
						alpha = PlayerControlConfig.NotActivatedAlpha;
					}
					
					
					
					
					
					
					/****transformation stack を回転中心を中心に回転する****/
					
					wheelPivotPoint = new Vector2(DragRect.x + Mathf.Floor(DragRect.width / 2f),
					                              DragRect.y + Mathf.Floor(DragRect.height / 2f));
					// Rotates the GUI matrix for the draw call only; the matching negative
					// rotation afterwards keeps the following GUI calls upright.
					GUIUtility.RotateAroundPivot(wheelAngle,wheelPivotPoint);
					
					color = GUI.color;
					GUI.color = new Color (color.r,color.g, color.b ,alpha);//设置透明度
					GUI.DrawTexture(wheelRect,currentTexture);
					GUI.color = color;
					
					GUIUtility.RotateAroundPivot(-wheelAngle,wheelPivotPoint);	
					//坐标转换过来之后又转换回去
					
				}
				
				
			}

		}
		else{
			// Runs every GUI event while the wheel is disabled.
			EasyTouch.RemoveReservedArea(DragRect);
		}
	}
	
	/// <summary>
	/// Gets the angle by position of two finger
	/// </summary>
	/// <returns>The angle by position of two finger.</returns>
	/// <param name="ptCache">Position Cache.</param>
	/// <param name="ptNow">Position Now.</param>
	private float getAngleByPt(Vector2 ptCache, Vector2 ptNow){
pointOA.x = ptCache.x - wheelPivotPoint.x;
		pointOA.y = ptCache.y - (Screen.height - wheelPivotPoint.y);
		pointOB.x = ptNow.x - wheelPivotPoint.x;
		pointOB.y = ptNow.y - (Screen.height - wheelPivotPoint.y);
		sqrtOA=0;
		sqrtOB=0;

		// A vector with either component zero is given length 0, so a finger exactly level with or
		// straight above the centre gives angle 0 for that step.
		if(pointOA.x!=0&&pointOA.y!=0){
			sqrtOA =Mathf.Sqrt(Mathf.Pow(pointOA.x,2)+Mathf.Pow(pointOA.y,2));
		}
		if(pointOB.x!=0&&pointOB.y!=0){
			sqrtOB =Mathf.Sqrt(Mathf.Pow(pointOB.x,2)+Mathf.Pow(pointOB.y,2));
		}

qurtab = sqrtOA*sqrtOB;
		if (qurtab==0)
		{
			return 0;
		}
		tempa=(pointOA.x * pointOB.x + pointOA.y * pointOB.y) /qurtab;

		// Rounding can push the cosine just past ±1, and Acos would return NaN.
		if(tempa>1)
		{
			tempa=1;
		}else if(tempa<-1)
		{
			tempa=-1;
		}

		angle=Mathf.Acos(tempa);

		// Converts radians to degrees. The result is always an unsigned value from 0 to 180; the
		// direction comes from judgeConterClockWise.
		angle = angle*57.29578f;


		return angle;
		//因为点的坐标满足一个坐标系，即向上方为角度增加的方向，所以坐标的转换在这里

	}
	
	/// <summary>
	/// Checks whether two finger are ConterClockWise rotate
	/// </summary>
	/// <returns>If ConterClockWise rotate return true.
	/// Otherwise, false.</returns>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="p3">P3.</param>
	private bool judgeConterClockWise(Vector2 p1, Vector2 p2, Vector2 p3) {//判断方向盘旋转的方向
		 //the temp is used to save the difference between the state of staring and ending position 
		p1.y = Screen.height - p1.y;
		// Sign of the 2D cross product of (p3 - p2) and (p1 - p2), with the pivot p1 flipped into
		// touch space; zero counts as counter clockwise.
		float temp=(p3.x - p2.x) * (p1.y - p2.y) - (p3.y - p2.y) * (p1.x - p2.x);
		if(temp <0 ){//return else. 
			return false;
		}
		return true;
	}
	/// <summary>
	/// Resets the instance.
	/// </summary>
	public void Reset() { //重置
		if (SteerWheel!=null)
		{
			SteerWheel.Rotate(0, 0, -wheelAngle);
		}
		wheelAngle = 0;
		setRect();
	}
}
