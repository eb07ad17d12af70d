using UnityEngine;

/// <summary>
/// Accelerator pedal whose knob is dragged down its track and, once released, glides back up;
/// outputValue runs from 0 to 1.
/// </summary>
public class MyCarPadel : MonoBehaviour {
	public bool IsEnable{
		get{return isEnable;}
		set{isEnable=value;}
	}
	bool isEnable=true;


	public bool showDebugArea = true;

	//state
	public bool isActivated=true;//when the control is available
	public bool resetFingerExit;//if exit the finger that is controled

	//Size and position
	public int guiDepth=0;
	public float pointx = 0f;//the distance to the side screen border 
	public float pointy = 0f;//the distance to the bottom screen border
	public float width=0;
	public float height=0;

	//texture and color
	private Color texColor;//background texture color

	public Texture2D padelCurTexture;//the Drag texture
	public Texture2D bgTexture;//The background texture
	//Texture scale
	float textureScale = 1f;
	private float textureBgScale = 1f;
	private float texAlpha = 1f;//alpha of backtexture

	//rects
	public Rect padelDragRect;//Drag rect
	public Rect padelBGRect;//Back ground Rect
	public Rect padelRect;//rect of the touch response area

	//PApPArgs
	public bool isDraged;
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public float m_BrakeValue = 0.4f;//brake input value
	public int padelFingerIndex=-1;//the finger index who is dragging the padel
	float startY;//the start postion of the drag ball
	float maxHeight;//the max height of the drag area

	/// <summary>
	/// Offset added to the drag fraction while a finger holds the pedal, so a touch at the very top
	/// still reports 0.2.
	/// </summary>
	private float zengliang = .2f;//the initial value after you touched the padel
	public float outputValue = 0f;//the final outputvalue
	float zengliang2;//the initial value after you touched the padel(docked)
	/// <summary>
	/// Return time for a full-length slide: each frame moves (maxHeight - startY) * deltaTime /
	/// alltime, so a 200 px track with a 0.016 s frame moves 6.4 px.
	/// </summary>
	float alltime = 0.5f;//the whole time when the drag ball reduce from the top to the bottom
	float moveSpeed;//the move speed of the drag ball

	public bool autoMatic =true;

	public float OutputValue{
		get{return outputValue; }
		set{this.outputValue = value;}

	}


	void Awake ()
		{
		//Calculate the scale of the drag texture
		textureScale = (float)padelCurTexture.width / (float)padelCurTexture.height;
		//Calculate the scale of the backtexture
		textureBgScale = (float)bgTexture.width / (float)bgTexture.height;
		//initial alpha value
		texAlpha = PlayerControlConfig.minAlpha;

	}

	/// <summary>
	/// Sets the rect size and position.
	/// </summary>
	/// <param name="x">Distance x to the side border.</param>
	/// <param name="y">Distance y to the bottom border.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	public void setRect(float x, float y, float w, float h) {
		pointx = x;//distance x to the side
		pointy = y;//distance y to the bottom
		width = w;
		height = h;
		setRect();//Initializa rect values
	}
	/// <summary>
	/// Resets the rect of drag texture
	/// </summary>
	public void setRect() {
		//Calculate dpi
		var tmpDpi = MathTools.dpi;
		if(MathTools.IsBigScreen()){
			//calculate the height of backtexture
			padelBGRect.height = height * tmpDpi * 2;//height now is in units
			padelBGRect.width = textureBgScale * padelBGRect.height;
			if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
				//pointx is the position to the right border,so we need to resert the value
				padelBGRect.x=Screen.width-pointx*tmpDpi*2-padelBGRect.width*0.5f;
			}else{
				padelBGRect.x=pointx*tmpDpi*2-padelBGRect.width*0.5f;
			}
			padelBGRect.y=Screen.height-(pointy)*tmpDpi*2-padelBGRect.height*0.5f;
			//Touch responseRect
			padelRect.height = padelBGRect.height * 1.6f;
			// Touch area is 1.6 times the background height but only 0.4 times that height wide, a
			// tall narrow strip centred on the background.
			padelRect.width = padelRect.height * 0.4f;
		padelRect.x=padelBGRect.x+(padelBGRect.width-padelRect.width)*0.5f;
		padelRect.y=padelBGRect.y+(padelBGRect.height-padelRect.height)*0.5f;

		//Set the size of the drag rect
		padelDragRect.width = padelRect.width*0.8f;
		padelDragRect.height = padelDragRect.width / textureScale;
		//Center of the drag rect
		padelDragRect.x=padelBGRect.x+(padelBGRect.width)*0.5f-padelDragRect.width*0.5f;
		padelDragRect.y=padelBGRect.y-padelDragRect.height*0.5f;
		// The knob's centre rides from the background's top edge to its bottom edge, so its top y
		// runs from minHeight to maxHeight.
		minHeight = padelBGRect.y-padelDragRect.height*0.5f;
		maxHeight = padelBGRect.y+padelBGRect.height-padelDragRect.height*0.5f;
		// startY must equal minHeight: LateUpdate uses padelDragRect.y == startY to mean "released
		// and at rest".
		startY=minHeight;
		padelDragRect.y=startY;


			
		}else{
			//calculate the height of backtexture
			padelBGRect.height = height * tmpDpi;//height now is in units
			padelBGRect.width = textureBgScale * padelBGRect.height;
			
			if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
				//pointx is the position to the right border,so we need to resert the value
				padelBGRect.x=Screen.width-(pointx* tmpDpi)-padelBGRect.width*0.5f;
			}else{
				padelBGRect.x=pointx* tmpDpi-padelBGRect.width*0.5f;
			}
			//pointy is the position to the bottom border
			padelBGRect.y=-padelBGRect.height * 0.5f+Screen.height-pointy* tmpDpi;
			//Touch responseRect
			padelRect.height = padelBGRect.height * 1.6f;
			padelRect.width = padelRect.height * 0.4f;
			padelRect.x=padelBGRect.x+(padelBGRect.width-padelRect.width)*0.5f;
			padelRect.y=padelBGRect.y+(padelBGRect.height-padelRect.height)*0.5f;
			
			//Set the size of the drag rect
			padelDragRect.width = padelRect.width*0.8f;
			padelDragRect.height = padelDragRect.width / textureScale;
			//Center of the drag rect
			padelDragRect.x=padelBGRect.x+(padelBGRect.width)*0.5f-padelDragRect.width*0.5f;
			padelDragRect.y=padelBGRect.y-padelDragRect.height*0.5f;
			minHeight = padelBGRect.y-padelDragRect.height*0.5f;
			maxHeight = padelBGRect.y+padelBGRect.height-padelDragRect.height*0.5f;
			startY=minHeight;
			padelDragRect.y=startY;
		}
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
		EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(On_TouchStart);
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(On_TouchDown);
		EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(On_TouchUp);
		if(Application.isPlaying){
			// The reserved area is removed here but never added in this class.
			EasyTouch.RemoveReservedArea(padelRect);
		}
	}

	/// <summary>
	/// Touch the drag event.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	void On_TouchStart(Gesture gesture){

		if(gesture.IsInRect(padelRect,true)){

			if(IsEnable && isActivated){
				padelFingerIndex=gesture.fingerIndex;//find the finger index which control the drag
				isDraged=true;

					// The 0.2 offset applies only from touch start to touch up; On_TouchUp clears
					// it to 0.
					zengliang2=zengliang;
				}
			}

		}


	void On_TouchDown(Gesture gesture){

		if(IsEnable && isActivated && gesture.fingerIndex == padelFingerIndex){
			float alphaChanged;
			
			// Fades from minAlpha to maxAlpha in about 0.2 s, because the whole range is scaled by
			// deltaTime * 5.
			alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			if((texAlpha+=alphaChanged)>PlayerControlConfig.maxAlpha){
				texAlpha=PlayerControlConfig.maxAlpha;
			}
			// EasyTouch positions start at the bottom of the screen and GUI rects at the top, so y
			// is flipped before comparing.
			float tmpGestureY=Screen.height-gesture.position.y;

			// Clamps the knob so its centre stays under the finger, but never above startY or
			// below maxHeight.
			if(tmpGestureY <= startY + padelDragRect.height*0.5f){
				padelDragRect.y = startY;

			}else 
					if(tmpGestureY >= maxHeight+padelDragRect.height*0.5f)
				{
					padelDragRect.y = maxHeight;
				}else{
					padelDragRect.y = tmpGestureY - padelDragRect.height*0.5f;
					
				}
			
			float currentvalue=0f;//0-1
				
			// Example: knob halfway down gives 0.5, plus the 0.2 offset gives 0.7; any sum above 1
			// is clamped to 1.
			currentvalue = (padelDragRect.y - startY) / (maxHeight - startY);

			if(( currentvalue+= zengliang2)>1){
				currentvalue = 1;
			}
			outputValue = currentvalue;

		}
	}


	void On_TouchUp(Gesture gesture){

		if (gesture.fingerIndex == padelFingerIndex) {
			padelFingerIndex = -1;
			isDraged = false;
			zengliang2 =0;//reset value
		}
	}

	/// <summary>
	/// Updates the UI.
	/// </summary>
	void LateUpdate() {	
		if(IsEnable){
			if(!isDraged) {				//Set alpha value
				/////////////////////////////过程透明度变化////////////////////////////////////
				if(texAlpha > PlayerControlConfig.minAlpha){
					float alphaChanged;
					alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
					if((texAlpha-=alphaChanged)<PlayerControlConfig.minAlpha){
						texAlpha = PlayerControlConfig.minAlpha;
					}
				}


				// At rest the output is forced to 0 and the knob stays where it is.
				if(padelDragRect.y==startY)
				{
					outputValue=0;
				return;
				}else{
					
					
					float currentheight=0;
					float currentvalue=0;
					
					currentheight = padelDragRect.y;
					currentvalue = Time.deltaTime;
					
					moveSpeed = Mathf.Abs(maxHeight 
					                      - startY)*currentvalue / alltime;
					
					// Slides the knob back up and snaps to startY when the next step would
					// overshoot.
					if(currentheight > startY){
						if(currentheight - moveSpeed <= startY){
							padelDragRect.y = startY;
						}else{
							padelDragRect.y -= moveSpeed;
						}
					}
					
					float outvalue=0;
					
					outvalue = (padelDragRect.y - startY) / (maxHeight - startY);

					
					// While the knob is still returning, throttle never drops below 0.8; it falls
					// to 0 only once the knob reaches startY.
					if(outvalue<.8f)
					{
						outvalue=.8f;//一定程度上保留一些油门量
					}
					outputValue=outvalue;
					
				}
				
			
			}

		}
		
	}

	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI() {
		if(IsEnable){
			GUI.depth = guiDepth;
			//>>debug area
			if(showDebugArea && Application.isEditor){
				GUI.Box(padelBGRect, "");
			}
			
			//Change the alpha value according to states of activated
			if(isActivated){
				if(Application.isPlaying){
					if(texAlpha<(PlayerControlConfig.minAlpha)){
						texAlpha = PlayerControlConfig.minAlpha;
					}
				}
			}else if(Application.isPlaying){
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
			}
			
			texColor = GUI.color;
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
			
			if(bgTexture){
				GUI.DrawTexture(padelBGRect,bgTexture);
			}
			if(padelCurTexture){
				GUI.DrawTexture(padelDragRect,padelCurTexture);
			}
			GUI.color = texColor;
		}
	}

	
	/// <summary>
	/// Recomputes the layout, which also returns the knob to startY.
	/// </summary>
	public void Reset() { //重置
		setRect();
	}
	
	/// <summary>
	/// Set only by setRect; read as the top of the knob's travel.
	/// </summary>
	public float minHeight{get;set;}

}
