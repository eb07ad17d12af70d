/*
 * Plays the spoken line for a demo step through SALSA lip sync and reports when it ends: after
 * PlayVoice, Update waits for the audio source to stop and then, in the 3D demo, sends one
 * callback_StepFront to ParkingDemoObject.
 */
using UnityEngine;
using CrazyMinnow.SALSA;

public class DemoVoiceController : MonoBehaviour {

	public Salsa2D			m_Salsa2D;
	public RandomEyes2D		m_RandomEyes2D;
	private bool			isPlaying = false;

	void Awake ()
	{
		m_RandomEyes2D.SetRandomEyes (false);
		m_RandomEyes2D.Look (RandomEyesLook.Position.NoLook);
	}

	public void PlayVoice (int demoIndex, int index)
	{
		// 语音未打开
		if (!GameSave.instance.sound)
		{
			return;
		}

		// The clip path is Audio/<language>/Demo_<lesson index>_<step>, so Demo_3_2 is step 2 of
		// lesson 3; a missing clip is logged and skipped, and no end callback follows.
		AudioClip clip = getAudioClip ("Audio/" + GameConfig.nLanguage + "/Demo_" + demoIndex + "_" + index);
		if (clip == null)
		{
			return;
		}
		m_Salsa2D.Stop ();
		m_Salsa2D.SetAudioClip (clip);
		m_Salsa2D.audioSrc.volume = 2;
		m_Salsa2D.Play ();
		isPlaying = true;
    }

	public void StopVoice ()
	{
		// Clearing the flag first keeps Update from treating a manual stop as a finished line.
		isPlaying = false;
		m_Salsa2D.Stop ();
	}

	private AudioClip getAudioClip (string path)
	{
		AudioClip clip = null;
		clip = Resources.Load (path) as AudioClip;
		if (clip == null)
		{
			Debug.LogError ("！！！！！！！！！！！！！！声音位置：" + path + "错误");
		}
		return clip;
	}

	void Update ()
	{
		if (isPlaying && m_Salsa2D != null && m_Salsa2D.audioSrc != null && !m_Salsa2D.audioSrc.isPlaying)
		{
			isPlaying = false;
			if (DemoManager.instance.m_b3DDemo && ParkingDemoObject.instance)
			{
				ParkingDemoObject.instance.callback_StepFront ();
			}
		}
	}
}
