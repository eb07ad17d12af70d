using UnityEngine;

/// <summary>
/// Pedal button that shrinks while held and grows back when released; the press depth becomes the
/// throttle and brake is held at 0.
/// </summary>
public class MyPadelDrag : MonoBehaviour {
	public bool IsEnable{
		get{return isEnable;}
		set{isEnable=value;}
	}
	bool isEnable=true;
	/// <summary>
	/// Wrapper around IsEnable for callers that need a method rather than a property.
	/// </summary>
	public void setEnable(bool b)//将状态提供给游戏内部使用
	{
		IsEnable=b;
	}

	/// Toggles the advanced debugging features, only works in the editor
	public bool showDebugArea = true;

	//state
	public bool isActivated=true;//when the control is available
	public bool resetFingerExit;//if exit the finger that is controled

	//texture and color
	public int guiDepth=0;//the depth of the widget
	public int padelFingerIndex = -1;//the finger index who is dragging the padel
	public float pointx = 0f;//the distance to the side screen border 
	public float pointy = 0f;//the distance to the bottom screen border
	public float width=0;
	public float height=0;

	public Texture2D padelTexture;//The Draged texture
	float textureScale = 1f;
	private float texAlpha = 1f;//alpha of backtexture
	public Rect texRect;//texture rect
	

	//The padel's delegate functions;
	public delegate void PadelDragDownHandler();
	public static event PadelDragDownHandler On_PadelDragStart;
	public delegate void PadelDragHandler(float value);
	public static event PadelDragHandler On_PadelDrag;
	public delegate void PadelDragUpHandler();
	public static event PadelDragUpHandler On_PadelDragUp;
	
	//PApPArgs
	public Rect padelDragRect;//Drag rect
	public bool isDraged;
	
	float MaxY;//Initial Y position
	float tmpHeight;//Initial height value
	private Color texColor;//background texture color
	float currentScale;//the current drag scale
	float alltime = 0.5f;//the whole time when the drag ball reduce from the top to the bottom
	float moveSpeed;//the move speed of the drag ball
	Rect reservedRect;//the area last reserved in EasyTouch

	void Awake ()
	{
		//Calculate the scale of the backtexture
		textureScale = (float)padelTexture.width / (float)padelTexture.height;
		//initial alpha value
		texAlpha = PlayerControlConfig.minAlpha;
		setRect();//Initializa rect values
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
		
		//Determine the height of the texture
		texRect.height = height * tmpDpi;//height now is in units
		texRect.width = texRect.height * textureScale;

		
		if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
			//pointx is the position to the right border,so we need to resert the value
			texRect.x=(Screen.width-(pointx* tmpDpi)-texRect.width/2);
		}else{
			texRect.x=pointx* tmpDpi-texRect.width/2;
		}
		//pointy is the position to the bottom border
		texRect.y=Screen.height-(pointy * tmpDpi)-texRect.height * 0.5f;
		
		// Big screens replace the size and position computed above, using twice the scale.
		if(MathTools.IsBigScreen()){
			
			texRect.height = height * tmpDpi*2;//height now is in units
			texRect.width = textureScale * texRect.height;
			
			if(PlayerControlConfig.playerControlDirection==PlayerControlConfig.ConttrolDirection.rightControl){
				//pointx is the position to the right border,so we need to resert the value
				texRect.x=Screen.width-(pointx* tmpDpi)*2-texRect.width*0.5f;
			}else{
				texRect.x=pointx* tmpDpi*2-texRect.width/2;
			}
			//pointy is the position to the bottom border
			texRect.y=Screen.height-pointy* tmpDpi*2-texRect.height * 0.5f;
		}

		//Set the size of the drag texture rect
		padelDragRect.width = texRect.width *1.2f;
		padelDragRect.height = texRect.height*1.2f;

		//Center of the drag rect
		padelDragRect.x = texRect.x+ (texRect.width - padelDragRect.width) * 0.5f;
		padelDragRect.y = texRect.y + (texRect.height - padelDragRect.height) * 0.5f;
		
		// The bottom edge stays fixed; as the scale changes, the rect shrinks and grows from the
		// top down.
		MaxY = texRect.y+texRect.height;
		tmpHeight = texRect.height;
		currentScale = 1f;
		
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
			EasyTouch.RemoveReservedArea(reservedRect);
		}
	}

	/// <summary>
	/// Touch the drag event.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	void On_TouchStart(Gesture gesture){
		// Logs at error level on every touch anywhere on the screen, before the hit test.
		Debug.LogError("On_TouchStart");
		if(gesture.IsInRect(texRect,true)){
			if(IsEnable && isActivated){//If the control is available
				padelFingerIndex=gesture.fingerIndex;//find the finger index which control the drag
				isDraged=true;
				if(On_PadelDragStart != null){
					//notify all the observers
					On_PadelDragStart();
				}
			}
		}
	}

	/// <summary>
	/// Touchs the down event.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	void On_TouchDown(Gesture gesture){

		if(IsEnable && isActivated && gesture.fingerIndex == padelFingerIndex){
			//////////////////////////////////////////////
			float alphaChanged;
			alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
			if((texAlpha+=alphaChanged)>PlayerControlConfig.maxAlpha){
				texAlpha=PlayerControlConfig.maxAlpha;
			}
			///////////////////
			float scaleChanged;
			// The step is sized so that going from minScale to 1 takes about 0.2 s.
			scaleChanged = (1f-PlayerControlConfig.minScale) * Time.deltaTime*5;
			
			if((currentScale-=scaleChanged)<=PlayerControlConfig.minScale){
				currentScale = PlayerControlConfig.minScale;
			}
			/////////////////////////////////////////
			float pedalOffset = 1f-(currentScale-PlayerControlConfig.minScale)/(PlayerControlConfig.maxScale-PlayerControlConfig.minScale);
			TouchUIManager.Instance().SetThrolleInput(pedalOffset);
			TouchUIManager.Instance().SetBrakeInput(0.0f);
			texRect.height = tmpHeight*currentScale;
			texRect.y = MaxY - texRect.height;
			if(On_PadelDrag != null){
				On_PadelDrag(pedalOffset);
			}
		}
	}

	void On_TouchUp(Gesture gesture){

		if (gesture.fingerIndex == padelFingerIndex) {
			padelFingerIndex = -1;
			isDraged = false;
			TouchUIManager.Instance().SetThrolleInput(0f);
			TouchUIManager.Instance().SetBrakeInput(0f);
			if(On_PadelDragUp != null){
				On_PadelDragUp();
			}
		}
	}

	/// <summary>
	/// 触控点处，底色改变
	/// </summary>
	void LateUpdate() {	
		//////////////////////////////////////////////
		if(IsEnable){
			if(!isDraged) {//Not be catched
				/////////////////////////////过程透明度变化////////////////////////////////////
				if(texAlpha > PlayerControlConfig.minAlpha){
					float alphaChanged;
					alphaChanged = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
					if((texAlpha-=alphaChanged)<PlayerControlConfig.minAlpha){
						texAlpha = PlayerControlConfig.minAlpha;
					}
				}
				
				/////////////////////////////过程大小变化////////////////////////////////////

				float scaleChanged;
				// Growing back uses the same rate, so throttle falls off over about 0.2 s rather
				// than dropping to 0 the moment the finger lifts.
				scaleChanged = (1 - PlayerControlConfig.minScale) * Time.deltaTime*5;
				
				if((currentScale+=scaleChanged) >= PlayerControlConfig.maxScale){
					currentScale = PlayerControlConfig.maxScale;
				}
				/////////////////////////////没有接触的情况下大小变化////////////////////////////////////

				float pedalOffset = 1f - (currentScale - PlayerControlConfig.minScale)/
					(PlayerControlConfig.maxScale - PlayerControlConfig.minScale);
				// Throttle is pushed every frame while released, after On_TouchUp has already set
				// it to 0.
				TouchUIManager.Instance().SetThrolleInput(pedalOffset);	
				/////////////////////////////和大小变化有关的下一帧状态设定，底色大小改变////////////////////////////////////
				texRect.height = tmpHeight*currentScale;
				texRect.y = MaxY - texRect.height;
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
				GUI.Box(padelDragRect, "");
			}
			
			//Change the alpha value according to states of activated
			//自动改变状态，不待手指控制
			if(isActivated){
				if(Application.isPlaying){
					if(texAlpha<(PlayerControlConfig.minAlpha)){
						texAlpha = PlayerControlConfig.minAlpha;
					}
					// Removing the rect reserved last keeps a single reserved entry as texRect changes
					// size each frame.
					EasyTouch.RemoveReservedArea(reservedRect);
					reservedRect = texRect;
					EasyTouch.AddReservedArea(reservedRect);
				}
			}else if(Application.isPlaying){
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
				EasyTouch.RemoveReservedArea(reservedRect);
			}
			
			if(padelTexture){
				texColor = GUI.color;
				GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
				GUI.DrawTexture(texRect,padelTexture);//画布
				GUI.color = texColor;
			}
		}
	}
	
	/// <summary>
	/// Resets the instance.
	/// </summary>
	public void Reset() { //重置
		setRect();
	}

}
