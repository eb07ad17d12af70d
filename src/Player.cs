/*
 * Spawns and holds the player's car, follow camera and touch controls. Each physics step it feeds
 * the control values into the vehicle and, while playing, records a replay frame. Awake builds the
 * car, camera and controls, Start wires the camera to the car, and OnAnimationOver turns on audio,
 * controls and camera according to game mode. LaunchReplay swaps the drivable car for a replay
 * model posed from recorded frames, and EndReplay respawns a car at the model's pose. Camera views
 * change through ChangeView; Awake stores the instance that Instance() returns.
 */
using UnityEngine;
using EVP;

public class Player : MonoBehaviour {

	/// <summary>
	/// Indexes both playerCarPrefab and PlayerCarModePerfab, so the drivable car and its replay
	/// model must sit at the same index in both arrays.
	/// </summary>
	public int Car_Index;	//当前汽车索引

	/// <summary>
	/// Both limits are copied onto the follow camera each time its target is set.
	/// </summary>
	public float cameraMinDis = 10;
	public float cameraMaxDis = 40;

	/// <summary>
	/// Applied by LoadCameraRotation, and cameraDis is also reused by ChangeView (times 1.5 for
	/// TOP); InitCameraPos resets all three.
	/// </summary>
	public float cameraDis = 15;
	public float CameraX = 0;
	public float CameraY = 30;

	public Transform PlayerCameraPerfab;
    public Transform[] PlayerCarModePerfab;
	
	public Transform PlayerCarPosition;	//汽车初始位置，从Task的Config中获取
	public Transform PlayerControllerPerfab;
	public Transform speedoMeterPrefab;
    public Transform ProFlareSetup;	//镜头闪光对象
	private Transform ProFlareSetupTransform;

	public Transform[] playerCarPrefab;	//当前场景汽车列表
	
	/// <summary>
	/// Assigned in Awake, so the most recently awakened Player is the one Instance() returns.
	/// </summary>
	private static Player _instance = null;
	
	private Transform PlayerCamera;	//跟随镜头对象
	[HideInInspector]
    public Transform m_PlayerCar;	//当前激活的汽车对象
	private Transform PlayerCarMode;	//汽车模型对象
    
    private PlayerCarMode _playerCarMode;

	public bool isHaveCarInMode;	//当前汽车是否拥有汽车内部贴图

	public EVP.VehicleController PlayerCarAxles;
    public EVP.VehicleAudio m_VehicleAudio;
	private Transform PlayerController;
	private Transform PlayerSkidmarks;

	private FollowCamera followCamera;
    private TouchUIManager controlManager;

    private Transform CarIn;	//记录汽车内部贴图相机对象

	private Replay _replay;

	/// <summary>
	/// 获取单例对象
	/// </summary>
	/// <returns>The instance.</returns>
	public static Player Instance(){
		// Unity's object truth test is false for a destroyed component, so a destroyed Player
		// yields null here.
		if ( _instance ){
			return _instance;
		}
		return null;
	}



	/// <summary>
	/// 获取当前汽车对象
	/// </summary>
	/// <value>The player car.</value>
    public Transform PlayerCar
    {
        get
        {
            return m_PlayerCar;
        }
        set
        {
            m_PlayerCar = value;
        }
    }


	/// <summary>
	/// 获取汽车模型对象
	/// </summary>
	/// <value>The get player car mode.</value>
	public Transform getPlayerCarMode{
		get{ 
			return PlayerCarMode;
		}
	}

	/// <summary>
	/// 获取车外数镜头对象
	/// </summary>
	/// <value>The follow camera.</value>
    public FollowCamera FollowCamera
    {
        get
        {
            return followCamera;
        }
        set
        {
			followCamera = value;
        }
    }
	public Replay Replay {
		get{ 
			return _replay;
		}
		set{ 
			_replay = value;
		}
	}

	#region GameController

	
	void Awake(){
		_instance = this;

		// Created before any frame is recorded, because FixedUpdate starts adding frames to it.
		_replay = new Replay();

		//生成玩家汽车
		CreatePlayerCar (PlayerCarPosition.position, PlayerCarPosition.rotation);

		//生成镜头
		if(PlayerCameraPerfab){
			// The camera is created after CreatePlayerCar, whose camera setup therefore finds
			// followCamera null and skips it; Start does that wiring instead.
			PlayerCamera = Instantiate(PlayerCameraPerfab);
			followCamera = PlayerCamera.GetComponent<FollowCamera> ();
		}

		//生成手机虚拟按钮
		if(PlayerControllerPerfab){
			PlayerController = Instantiate(PlayerControllerPerfab);
			controlManager = PlayerController.GetComponent<TouchUIManager> ();
		}
	}
	
	void Start () {
		
		if(followCamera){
			// Binds the car only when the camera has no target yet, so a target assigned earlier
			// is kept.
			if(followCamera.CurrentTarget == null)
			{
				followCamera.SetCurrentTarget(m_PlayerCar);
			}
			followCamera.SetControllers(PlayerController);
			// CarIn comes from the car lookup in CreatePlayerCar; it stays hidden until ChangeView
			// switches to CARIN.
			followCamera.SetCarInPoint (CarIn.Find("CarInPoint"));
			followCamera.distMinLimit = this.cameraMinDis;
			followCamera.distMaxLimit = this.cameraMaxDis;
			CarIn.gameObject.SetActive(false);
		}

		if (PlayerController) {
			controlManager = PlayerController.GetComponent<TouchUIManager> ();
			controlManager.SetControlsActivated(false);	//游戏开始时先不显示
		}
		
		if (GameObject.Find ("GameGUI/Camera")) {
			EasyTouch.instance.enabledNGuiMode = true;
			// Registers the GUI camera with EasyTouch and limits its touch layers to a single-bit
			// mask for the UI layer.
			EasyTouch.instance.nGUICameras.Add (GameObject.Find ("GameGUI/Camera").GetComponent<Camera> ());
			EasyTouch.instance.nGUILayers = 1 << LayerMask.NameToLayer ("UI");
		}
		
		controlManager.Reset ();
		
		InitPlayerByControlMode ();
		
		//Task1
		if(GameConfig.nGameMode == GameMode.Play && GameConfig.nLevel == 0){
			//do nothing
		}else{
			// Every case except Play mode at level 0 starts play right away; at level 0 the
			// controls stay deactivated from the call above.
			OnAnimationOver();
		}

	}
	
	void InitAnimation(){
		GameObject gui = GameObject.Find("UILoading");
		if(gui){
			Destroy(gui);
		}
	}
	
	/// <summary>
	/// Sets the follow camera enable.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetFollowCameraEnable(bool b){
		// Turns off the object, the component and its Camera together, so no part of the follow
		// camera keeps rendering or updating.
		followCamera.gameObject.SetActive(b);
		followCamera.enabled = b;
		followCamera.Camera.enabled = b;
	}
	
	/// <summary>
	/// 游戏开始
	/// 镜头处理
	/// </summary>
	public void OnAnimationOver(){
		// Task and Demo modes keep engine audio and controls off (the demo drives through the
		// controls' values); other modes enable them and the follow camera.
		if (GameConfig.nGameMode == GameMode.Task || GameConfig.nGameMode == GameMode.Demo) {
			m_VehicleAudio.enabled = false;
			controlManager.SetControlsActivated (false);	//游戏开始时先不显示
		} else {
			m_VehicleAudio.enabled = true;
			SetFollowCameraEnable(true);
			controlManager.SetControlsActivated (true);
		}

		// The controller object is activated in every mode, even when its controls were just
		// deactivated.
		PlayerController.gameObject.SetActive (true);
		Debug.Log("Player OnAnimationOver~~~!!");
		// Applies CameraX, CameraY and cameraDis and snaps the camera there instead of easing.
		LoadCameraRotation ();

		// The Play state is what lets FixedUpdate record replay frames.
		GameConfig.nPlayerState = PlayerState.Play;
	}
	
	public void InitCameraPos(){
		cameraDis = followCamera.onRoadDis;
        CameraX = 0;
        CameraY = 30;
	}


	/// <summary>
	/// 汽车声音暂停
	/// </summary>
	public void PauseSound(){
		VehicleAudio sound = m_PlayerCar.GetComponent<VehicleAudio>();
		if(sound){
			sound.Pause();
		}		
	}

	/// <summary>
	/// 汽车声音播放
	/// </summary>
	public void UnPauseSound(){
		// With sound turned off in the save, the car audio stays paused.
		if (!GameSave.instance.sound) {
			return;
		}
		VehicleAudio sound = m_PlayerCar.GetComponent<VehicleAudio>();
		if(sound){
			sound.Continue();
		}		
	}

	/// <summary>
	/// Tracks whether the alpha copies are applied, so each fade on or off runs once per transition
	/// instead of stacking copies every step.
	/// </summary>
	bool isAlpha = false;		//摄影机透明状态
	public Material alpha;
	/// <summary>
	/// Original material arrays, parallel to renders by index, captured by InitMaterials and
	/// restored when fading ends.
	/// </summary>
	public Material[][] materials;
	public Renderer[] renders;

	/// <summary>
	/// 固定更新
	/// 在车内镜头状态下，不允许自身汽车进行透明处理
	/// 演示动画时，也不允许自身汽车进行透明处理
	/// </summary>
	void FixedUpdate(){
		// After LaunchReplay or GameLevelUp the car is destroyed: nothing to drive, record or fade.
		if(!m_PlayerCar) return;
		// The controls' steer, throttle (signed by the gear), brake and gear drive the car.
		if (PlayerCarAxles && controlManager) {
			AutoMaticState gear = controlManager.getGearInput();
			PlayerCarAxles.steerInput = controlManager.GetSteerInput();
			// Gear Length forces zero throttle, gear Back negates it and any other gear keeps it;
			// for example a throttle of 0.7 becomes -0.7 in Back and 0 in Length.
			PlayerCarAxles.throttleInput = gear == AutoMaticState.Length ? 0 : (gear == AutoMaticState.Back ? -1 : 1) * controlManager.GetThrolleInput();
			PlayerCarAxles.brakeInput = controlManager.getBrakeInput();
		}
		// Frames are recorded only in the Play state, so replay playback does not add to its own
		// recording.
		if (GameConfig.nPlayerState == PlayerState.Play) SaveCurrentFrameReplayInfomation();
		// The in-car view never fades the car.
		if(followCamera.CameraViewState != ViewState.CARIN){
			if (GameConfig.nGameMode == GameMode.Task && DemoManager.instance && !DemoManager.instance.m_b3DDemo) {		//任务模式下的演示动画进行圈割处理 - 20140520
				if(isAlpha){	//当镜头摄影机走出汽车外，则稳定汽车取消透明
					SetPlayerCarAlpha(false);
					isAlpha = false;
				}
				return;
			}
			// Fading starts when the camera is strictly closer than 3 units to the car; at 2.5 the
			// car turns transparent, and at 3.0 it goes back.
			float distance = Vector3.Distance(followCamera.transform.position, m_PlayerCar.position);
			if(distance < 3f){
				if(!isAlpha){	//当镜头摄影机走到汽车与地面的夹角时且未透明的时候，则稳定汽车为透明
					SetPlayerCarAlpha(true);
					isAlpha = true;
				}
			}else{
				if(isAlpha){	//当镜头摄影机走出汽车外，则稳定汽车取消透明
					SetPlayerCarAlpha(false);
					isAlpha = false;
				}
			}
		}
	}

	/// <summary>
	/// 设置当前汽车模型透明状态
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetPlayerCarAlpha(bool b){
		// Every slot of every renderer gets a fresh copy of the alpha material; the originals
		// saved by InitMaterials are restored when turning off, and the copies destroyed.
		if(b){
			for(int i=0; i< renders.Length; i++){
				Material[] materialArray = new Material[renders[i].materials.Length];
				for(int j=0; j< renders[i].materials.Length; j++){
					materialArray[j] = Instantiate(alpha);
				}
				renders[i].materials = materialArray;
			}
		}else{
			for(int i=0; i< renders.Length; i++){
				foreach (Material copy in renders[i].materials) Destroy(copy);
				renders[i].materials = materials[i];
			}
		}
	}

	private void InitMaterials(){
		if (m_PlayerCar) {

			// Includes child renderers; this is captured once per spawned car, which is why
			// CreatePlayerCar calls it again for each new car.
			renders = m_PlayerCar.GetComponentsInChildren <Renderer> ();
			
			//原始材质初始化
			materials = new Material[renders.Length][];
			for (int k=0; k< renders.Length; k++) {
				materials [k] = renders [k].materials;
			}
		}
	}

	/// <summary>
	/// 开始游戏
	/// </summary>
	public void GameStart(){
		Debug.Log("controlManager.SetControlsActivated(true);");
		this.controlManager.SetControlsActivated (true);
        // Setting the gear to Forword makes FixedUpdate pass a positive throttle.
        TouchUIManager.Instance().SetGearInput(AutoMaticState.Forword);
		UnPauseSound ();

	}

	/// <summary>
	/// 暂停游戏
	/// </summary>
	public void GamePause(){
		Debug.Log("GamePause()~~~");
		this.controlManager.SetControlsActivated (false);
		PauseSound ();
	}


	/// <summary>
	/// True as soon as any wheel reports ground contact; false when none does, including when there
	/// are no wheels.
	/// </summary>
	public bool IsGrounded(){		//暂时无用
		EVP.VehicleController vehicle = m_PlayerCar.GetComponent<EVP.VehicleController>();
		for (int i=0; i < vehicle.wheelData.Length; i++) {
			if (vehicle.wheelData [i].grounded) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 继续游戏
	/// </summary>
	public void GameContinue(){
		Debug.Log("GameContinue ~~~~");
		this.controlManager.SetControlsActivated (true);
		UnPauseSound ();
	}
	
	/// <summary>
	/// 重新玩一遍Replay初始化
	/// </summary>
	public void GameReStart(){
		_replay.Clear();	//清空Replay缓存帧数
	}
	
	/// <summary>
	/// 手刹复位
	/// </summary>
	public void GameOver(){
        // Gear Length makes FixedUpdate send zero throttle, and full brake holds the car still.
        TouchUIManager.Instance().SetGearInput(AutoMaticState.Length);
        TouchUIManager.Instance().SetBrakeInput(1);
	}


    /// <summary>
    /// The order matters: leave the in-car view, spawn the model at the car's current pose,
    /// retarget and snap the camera, and only then destroy the car the model was copied from.
    /// </summary>
    public void GameLevelUp()
    {
        if (followCamera.CameraViewState == ViewState.CARIN)
        {
            ChangeView(ViewState.REAR);
        }

        CreatePlayerCarMode();

        SetPlayerCarModeFollowCamera();

        followCamera.HardSetPositionRotation();

        DestroyPlayerCar();

        Player.Instance().GamePause();
    }

    /// <summary>
	/// 开启投影开关
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
    public void ControlProjector(bool b) {
        // Needs a child named Projector with a Projector component on the current car.
        m_PlayerCar.Find("Projector").GetComponent<Projector>().enabled = b;
    }

	/// <summary>
	/// 保存回放信息.
	/// </summary>
	public void SaveCurrentFrameReplayInfomation(){
		// ObjectInfo is a struct, so each recorded frame holds its own copy of the pose.
		ObjectInfo playerCarBadyInfo;
		playerCarBadyInfo.position = m_PlayerCar.position;
		playerCarBadyInfo.rotation = m_PlayerCar.rotation;
		ObjectInfo[] wheelsRotation = this.GetWheelsRotation();
		// Stays null when there is no BalusterManager, and the frame is stored without bollard
		// data.
		BalusterInfo[] balusterInfos = null;
        if (BalusterManager.Instance() != null)
        {
            balusterInfos = BalusterManager.Instance().GetInfo();
        }
		_replay.AddFrame(new ReplayInformation { playerCarBadyInfo = playerCarBadyInfo, wheelsRotation = wheelsRotation, balusterInfos = balusterInfos, cameraDis = this.followCamera.distance });
	}

	/// <summary>
	/// 通过回放信息来复现场景
	/// </summary>
	/// <param name="replayInformation">Replay information.</param>
	public void LoadReplayInformation(ReplayInformation replayInformation){
		// A null frame leaves the model, camera and managers unchanged.
		if(replayInformation == null) return;
        if (_playerCarMode)
        {
            _playerCarMode.SetReplayInfo(replayInformation);
        }		
		PathCircleManager.instance.RotationAngle = replayInformation.pathPointRotationAngle;
        if (BalusterManager.Instance() != null)
        {
            BalusterManager.Instance().SetInfo(replayInformation.balusterInfos);
        }
		this.followCamera.distance = replayInformation.cameraDis;
	}

	/// <summary>
	/// 获取当前汽车轮子的旋转角度
	/// </summary>
	/// <returns>The wheels rotation.</returns>
	public ObjectInfo[] GetWheelsRotation(){
		// One entry per vehicle wheel, holding its local rotation and position in wheel order,
		// which PlayerCarMode.SetReplayInfo expects.
		ObjectInfo[] wheelsRotation = new ObjectInfo[this.PlayerCarAxles.wheels.Length];
		for (int i = 0; i < wheelsRotation.Length; i++) {
			if(i < this.PlayerCarAxles.wheels.Length) {
				wheelsRotation[i].rotation = this.PlayerCarAxles.wheels[i].wheelTransform.localRotation;
				wheelsRotation[i].position = this.PlayerCarAxles.wheels[i].wheelTransform.localPosition;
			}
		}
		return wheelsRotation;
	}

	#endregion

	/// <summary>
	/// 创建汽车模型对象
	/// </summary>
	public void CreatePlayerCarMode(){
		// Valid indices run from 0 to PlayerCarModePerfab.Length - 1; the model spawns at the live
		// car's pose.
		if (Car_Index >= 0 && Car_Index < PlayerCarModePerfab.Length) {
			this.PlayerCarMode = Instantiate(PlayerCarModePerfab[Car_Index], m_PlayerCar.position, m_PlayerCar.rotation) as Transform;
		} else {
			Debug.LogError("设置的汽车索引不在汽车列表范围内 应该为[0, 汽车列表总数-1]");
		}
        _playerCarMode = this.PlayerCarMode.GetComponent<PlayerCarMode>();
    }

	/// <summary>
	/// 销毁当前汽车对象
	/// </summary>
	public void DestroyPlayerCar(){
		// Destroys the whole hierarchy from the car's root, including CarIn if it sits under that
		// root.
		Destroy(m_PlayerCar.root.gameObject);
	}

	/// <summary>
	/// 销毁汽车模型对象
	/// </summary>
	public void DestroyPlayerCarMode(){
		Destroy(this.PlayerCarMode.gameObject);
	}

	/// <summary>
	/// 创建汽车对象
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="rotation">Rotation.</param>
	public void CreatePlayerCar(Vector3 position, Quaternion rotation){
		if(playerCarPrefab[Car_Index]){
			m_PlayerCar = Instantiate(playerCarPrefab[Car_Index], position, rotation) as Transform;
		}
		if(m_PlayerCar){

			// Unity's == null is also true for a destroyed object, so after the previous car is
			// destroyed the new car's CarIn is looked up again.
			if (this.CarIn == null) {	//从场景中获取汽车内部贴图相机对象 (由策划师设置相机路径点)
				this.CarIn = m_PlayerCar.Find("CarIn");
			}
			// Each newly spawned car gets its own collision component.
			m_PlayerCar.gameObject.AddComponent<PlayerCarCollision>();
			PlayerCarAxles = m_PlayerCar.GetComponent<VehicleController> ();
            m_VehicleAudio = m_PlayerCar.GetComponent<VehicleAudio>();	//汽车声音
		}
		SetPlayerCarFollowCamera();	//设置镜头跟随目标为玩家汽车
		// Captures the new car's renderers and original materials for camera-proximity fading.
		InitMaterials();
	}

	/// <summary>
	/// 设置镜头跟随目标为玩家汽车
	/// </summary>
	public void SetPlayerCarFollowCamera(){
		if(followCamera){
			if(followCamera.CameraViewState == ViewState.ElevatorStop){
				followCamera.CameraViewState = ViewState.FREE;
			}//升降机下降遇到碰撞，初始化镜头之前获取升降机相机状态，写这里是为了解决升降机碰撞后再初始化汽车升降机镜头不应该运行
			followCamera.SetCurrentTarget(m_PlayerCar);
			followCamera.SetControllers(PlayerController);
			followCamera.SetCarInPoint (CarIn.Find("CarInPoint"));
			followCamera.distMinLimit = this.cameraMinDis;
			followCamera.distMaxLimit = this.cameraMaxDis;
			CarIn.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 设置汽车内部镜头状态
	/// </summary>
	public void SetCarInState(){
		ChangeView(ViewState.CARIN);
		// In the in-car view, the camera shows the CarIn layer and hides CarOut.
		followCamera.AddMaskLayer(1 << LayerMask.NameToLayer("CarIn"));
		followCamera.SubMaskLayer (1 << LayerMask.NameToLayer ("CarOut"));

		//关闭汽车闪光相机
		GameObject proFlareSetupObj = GameObject.Find ("ProFlareSetup");
		if (proFlareSetupObj != null) {
			Camera flareCamera = proFlareSetupObj.GetComponentInChildren<Camera> ();
			if (flareCamera != null) {
				flareCamera.enabled = false;
			}
		}
	}

    /// <summary>
    /// 获取镜头状态
    /// </summary>
    public ViewState getCameraState()
    {
        return followCamera.CameraViewState;
    }

	/// <summary>
	/// 设置车外外部镜头状态
	/// </summary>
	public void SetCarOutState(){
		ChangeView (ViewState.FREE);
		// The reverse of SetCarInState: CarOut is shown and CarIn is hidden.
		followCamera.AddMaskLayer (1 << LayerMask.NameToLayer ("CarOut"));
		followCamera.SubMaskLayer (1 << LayerMask.NameToLayer ("CarIn"));
		
		//打开汽车闪光相机
		GameObject proFlareSetupObj = GameObject.Find ("ProFlareSetup");
		if (proFlareSetupObj != null) {
			Camera flareCamera = proFlareSetupObj.GetComponentInChildren<Camera> ();
			if (flareCamera != null) {
				flareCamera.enabled = true;
			}
		}
	}

    /// <summary>
	/// 设置镜头跟随目标为汽车模型(录像专用)
	/// </summary>
    public void SetPlayerCarModeFollowCamera()
    {
        followCamera.SetCurrentTarget(this.PlayerCarMode);
        followCamera.distMinLimit = this.cameraMinDis;
        followCamera.distMaxLimit = this.cameraMaxDis;
        ChangeView(ViewState.FREE);
    }


	/// <summary>
	/// 改变输入MODE
	/// </summary>
	public void ChangeControlMode(){
		// Toggles between Car and Fly.
		if(GameConfig.nPlayerControlMode == ControlMode.Car){
			GameConfig.nPlayerControlMode = ControlMode.Fly;
		}else{
			GameConfig.nPlayerControlMode = ControlMode.Car;
		}
		InitPlayerByControlMode();
	}

	/// <summary>
	/// 飞行器模式
	/// </summary>
	public void OverGroundState(){
		if (followCamera.CameraViewState == ViewState.Ground) {
			followCamera.OverGroundState();
		}
	}

	/// <summary>
	/// 初始化游戏玩家输入为飞船模式
	/// </summary>
	private void InitPlayerByControlMode(){
		// Only Car is handled, and it takes no action.
		switch (GameConfig.nPlayerControlMode) {
		case ControlMode.Car:
			break;
		}
	}

	/// <summary>
	/// 改变控制方式
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void ChangeControlMode(ControlMode mode){
		if(GameConfig.nPlayerControlMode != mode){
			GameConfig.nPlayerControlMode = mode;
		}
	}
	
	/// <summary>
	/// 开始回放录像
	/// 销毁当前汽车重新生成汽车模型
	/// </summary>
	public void LaunchReplay(){
		// Must run while m_PlayerCar still exists, since it disables that car's scripts before the
		// car is destroyed.
		SetReplay (true);

		if(followCamera.CameraViewState == ViewState.CARIN){
			ChangeView(ViewState.REAR);
		}

		//生成汽车模型
		CreatePlayerCarMode();
		SetPlayerCarModeFollowCamera();

		//销毁当前汽车
		DestroyPlayerCar();

		// Zeroes brake and throttle so no input carries over into replay.
		ResetControllers ();

		// Poses the new model at the last recorded frame.
		LoadReplayInformation (_replay.GetTheLastFrameInformation ());
		
		// The Replay state stops FixedUpdate from recording.
		GameConfig.nPlayerState = PlayerState.Replay;

        //控制杆归零
        controlManager.ResetControlValue();
	}

	/// <summary>
	/// 重置控制杆
	/// </summary>
	public void ResetControllers(){
        TouchUIManager.Instance().SetBrakeInput (0);
        TouchUIManager.Instance().SetThrolleInput (0);
	}

	/// <summary>
	/// 结束回放
	/// </summary>
	public void EndReplay(){
		
		//生成玩家汽车
		CreatePlayerCar (PlayerCarMode.position, PlayerCarMode.rotation);
		
		// Destroyed only after CreatePlayerCar has read the model's position and rotation.
		DestroyPlayerCarMode ();
		
		SetPlayerCarFollowCamera();
		
		// Re-enables the scripts on the newly spawned car and ends replay mode.
		SetReplay (false);

		GameConfig.nPlayerState = PlayerState.Play;
	}

	/// <summary>
	/// 设置是否允许回放
	/// 由于可察看汽车行为的Script都会影响回放
	/// 就应该将他销毁暂停之类的
	/// </summary>
	/// <param name="isOpen">If set to <c>true</c> is open.</param>
	public void SetReplay(bool isOpen){
		// Only the components on the car object itself are toggled; scripts on child objects are
		// not.
		MonoBehaviour[] scripts = m_PlayerCar.GetComponents <MonoBehaviour>();
		for (int i = 0; i <scripts.Length; i++) {
			scripts[i].enabled = !isOpen;
		}
		if(isOpen){
            _replay.StartReplay();
		}else{
            _replay.EndReplay();
		}
	}

	/// <summary>
	/// 每当碰撞物发生碰撞时
	/// </summary>
	public void OnPlayerCarCrash(){
        if (GameUIManager.instance)
        {
            GameUIManager.instance.OnCrash();
        }
	}

	/// <summary>
	/// 镜头拉回
	/// </summary>
	public void OnPlayerDefeat(){
		// Raising the camera's minimum vertical angle to 20 pulls the view back above the car.
		followCamera.yMinLimit = 20;
	}

	/// <summary>
	/// 车辆碰撞器碰撞退出
	/// </summary>
	public void OnPlayerCarCollisionExit(){
		
	}

	/// <summary>
	/// 车辆碰撞器碰撞维持
	/// </summary>
	public void OnPlayerCarCollisionStay(){
	}

    /// <summary>
    /// 加载镜头数据
    /// </summary>
    public void LoadCameraRotation()
    {
        Debug.Log("Player LoadCameraRotation~~~!");
        followCamera.rotationX = CameraX;
        followCamera.rotationY = CameraY;
        followCamera.Distance = cameraDis;
        // Snaps the camera to the new angles and distance immediately.
        followCamera.HardSetPositionRotation();
    }

	/// <summary>
	/// 设置地面镜头坐标对象
	/// </summary>
	/// <param name="pos">Position.</param>
	public void SetGroundPos(Transform pos){
        if (followCamera.CameraViewState != ViewState.Ground)
        {
            followCamera.SetGroundPos(pos);
        }
	}

	/// <summary>
	/// 改变镜头状态
	/// </summary>
	/// <param name="viewState">View state.</param>
	public void ChangeView(ViewState viewState){
		// Requesting the current view does nothing, so distances and angles are not reapplied.
		if (followCamera.CameraViewState != viewState) {
			switch (viewState) {
			case ViewState.CARIN:
				CarIn.gameObject.SetActive(true);
				followCamera.SetCarInState();
				break;
			case ViewState.FREE:
				followCamera.SetCarOutState();
                followCamera.Distance = cameraDis;
				break;
			case ViewState.FORWARD:
                followCamera.Distance = cameraDis;
				CameraToForward ();
				break;
			case ViewState.LEFT:
                followCamera.Distance = cameraDis;
				CameraToLeft ();
				break;
			case ViewState.REAR:
                followCamera.Distance = cameraDis;
				CameraToBack ();
				break;
			case ViewState.RIGHT:
                followCamera.Distance = cameraDis;
				CameraToRight ();
				break;
			case ViewState.TOP:
				// The top view sits farther away; with cameraDis 15 it uses 22.5.
				followCamera.Distance = cameraDis*1.5f;
				CameraToTop ();
				break;
			}
            followCamera.CameraViewState = viewState;
            // CarIn and CarOut layers are switched only for cars that have an interior.
            if (isHaveCarInMode)
            {
                if (viewState == ViewState.CARIN)
                {
                    followCamera.SubMaskLayer(1 << LayerMask.NameToLayer("CarOut"));
                    followCamera.AddMaskLayer(1 << LayerMask.NameToLayer("CarIn"));
                }
                else
                {
                    followCamera.AddMaskLayer(1 << LayerMask.NameToLayer("CarOut"));
                    followCamera.SubMaskLayer(1 << LayerMask.NameToLayer("CarIn"));
                }
            }
		}		
	}

	/// <summary>
	/// 车外镜头左视图
	/// </summary>
	void CameraToLeft(){
		// Around the car, rotationX is 0 for rear, 180 for front, 90 for left and -90 for right,
		// with a pitch of 30; each view also detaches the camera from any parent.
		followCamera.rotationX = 90;
		followCamera.rotationY = 30;
		followCamera.transform.parent = null;
	}

	/// <summary>
	/// 车外镜头右视图
	/// </summary>
	void CameraToRight(){
        followCamera.rotationX = -90;
		followCamera.rotationY = 30;
		followCamera.transform.parent = null;
	}

	/// <summary>
	/// 车外镜头前视图
	/// </summary>
	void CameraToForward(){
		followCamera.rotationX = 180;
		followCamera.rotationY = 30;
		followCamera.transform.parent = null;
	}

	/// <summary>
	/// 车外镜头后视图
	/// </summary>
	void CameraToBack(){
		followCamera.rotationX = 0;
		followCamera.rotationY = 30;
		followCamera.transform.parent = null;
	}

	/// <summary>
	/// 车外镜头上视图
	/// </summary>
	void CameraToTop(){
		followCamera.rotationX = 0;
		// The top view pitches to the camera's upper limit instead of 30.
		followCamera.rotationY = followCamera.yMaxLimit;
		followCamera.transform.parent = null;
	}

	/// <summary>
	/// 车内镜头
	/// </summary>
	void CameraToCarIn(){
		Debug.Log("调用车内镜头~~~~~！！！");
	}
	
	#region Replay Fun

	/// <summary>
	/// 获取进度条最大值
	/// </summary>
	/// <returns>The replay max index.</returns>
	private int getReplayMaxIndex(){
		// The last valid frame index; 100 frames give 99, and an empty replay gives -1.
		return _replay.CurrentTotalFrame() - 1;
	}

	/// <summary>
	/// 获取前一帧数据
	/// </summary>
	/// <returns>The frame info.</returns>
	public ReplayInformation lostFrameInfo(){
		return _replay.LostFrame ();
	}

	/// <summary>
	/// 获取下一帧数据
	/// </summary>
	/// <returns>The frame info.</returns>
	public ReplayInformation nextFrameInfo(){
		return _replay.NextFrame ();
	}

	/// <summary>
	/// 获取汽车当前速度
	/// </summary>
	/// <returns>The player car speed.</returns>
	public float getPlayerCarSpeed(){
		// The component of velocity along the car's forward axis, so it is negative when
		// reversing.
		float lengthInLocalSpace = Vector3.Dot(m_PlayerCar.GetComponent<Rigidbody>().velocity, m_PlayerCar.transform.forward);  
		return lengthInLocalSpace;
	}
	#endregion




	void OnGUI(){
	}

    /// <summary>
    /// 返回当前汽车车速
    /// </summary>
    public float getSpeed()
    {
        VehicleController vc = m_PlayerCar.GetComponent<VehicleController>();
        if (vc)
        {
            return vc.speed;
        }
        // Returns 1000 when the car has no VehicleController.
        return 1000;
    }

}
