/*
 * Wraps iTween's full-screen camera fade in a singleton component that is created on first access
 * if none exists. Start loads the overlay texture from Resources and registers it with iTween at
 * depth 200. FadeIn and FadeOut each store one completion delegate, tween the overlay alpha to 1
 * or 0, and schedule a by-name Invoke that fires the delegate after the same duration.
 * FadeInAndOut chains the two, starting the fade-out once the fade-in time has passed.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public delegate void DelegateFadeInFinish();
	public delegate void DelegateFadeOutFinish();
	DelegateFadeInFinish mDelegateFadeInFinish;
	DelegateFadeOutFinish mDelegateFadeOutFinish;

	public Texture2D mCameraTexture;
	private const float FADEIN_TIME = 1.0f;
	private const float FADEOUT_TIME = 0.5f;

	//单件
	private static CameraFade _instance;
	public static CameraFade instance {	
		get {
			if(_instance == null) {								
				// AddComponent runs Awake immediately, and Awake also assigns _instance, so both
				// writes point at the same new component.
				_instance = new GameObject("CameraFade").AddComponent<CameraFade>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		this.mCameraTexture = Resources.Load("CameraFade", typeof(Texture2D)) as Texture2D;
		if(this.mCameraTexture != null)
		{
			//CameraFadeAdd的第二个参数表示将该镜头特效的深度设置为200，
			//可以获取镜头特效相对于画布镜头的深度值，
			//建议将镜头特效实施都置于0~99,100~199这两个比较保险的范围内。
			//例如，默认情况下，MainCamera的深度为0，那么，
			//可以将镜头特效设置在1~99这个深度范围内
			iTween.CameraFadeAdd(mCameraTexture, 200);
		}
	}

	public void FadeIn(DelegateFadeInFinish func)
	{
		this.mDelegateFadeInFinish = func;
		// Invoke looks the method up by name, so renaming callback_FadeInFinish stops the callback
		// without a compile error; the delay equals the tween time so the delegate fires as the
		// fade ends.
		Invoke("callback_FadeInFinish", FADEIN_TIME);
		iTween.CameraFadeTo(1.0f, FADEIN_TIME);
	}

	public void FadeOut(DelegateFadeOutFinish func)
	{
		this.mDelegateFadeOutFinish = func;
		Invoke("callback_FadeOutFinish", FADEOUT_TIME);
		iTween.CameraFadeTo(0.0f, FADEOUT_TIME);
	}

	public void FadeInAndOut(DelegateFadeInFinish funcIn, DelegateFadeOutFinish funcOut)
	{
		FadeIn(funcIn);
		// FadeIn stored only funcIn; funcOut is kept here so that StartFadeOut can pass it to
		// FadeOut one fade-in time later.
		this.mDelegateFadeOutFinish = funcOut;
		Invoke("StartFadeOut", FADEIN_TIME);
	}

	void StartFadeOut()
	{
		FadeOut(this.mDelegateFadeOutFinish);
	}

	void callback_FadeInFinish()
	{
		if (mDelegateFadeInFinish != null)
		{
			mDelegateFadeInFinish();
		}
	}

	void callback_FadeOutFinish()
	{
		if (mDelegateFadeOutFinish != null)
		{
			mDelegateFadeOutFinish();
		}
	}
}
