/*
 * Plays a numbered teaching voice clip through a SALSA 2D lip-sync component, with random eye
 * movement off and the eyes fixed looking down-centre. Clips are loaded from Resources by language
 * and index, and nothing plays when sound is off or the clip is missing.
 */
using UnityEngine;
using CrazyMinnow.SALSA;

public class TeachVoiceController : MonoBehaviour {
	
	public Salsa2D m_Salsa2D;
	
	public RandomEyes2D m_RandomEyes2D;
	
    // Use this for initialization
	void Awake () 
    {
        m_RandomEyes2D.SetRandomEyes(false);
        m_RandomEyes2D.Look(RandomEyesLook.Position.DownCenter);
	}

    //播放教学语音
    public void PlayVoice(int teachIndex)
    {
        if (!GameSave.instance.sound)
            return;

        // For example, index 3 gives Audio/<language>/Teach_3, where the folder is the language
        // value's name.
        AudioClip audio = getAudioClip("Audio/" + (GameConfig.nLanguage).ToString() + "/Teach_" + teachIndex);

        if (audio == null)
            return;

        m_Salsa2D.Stop();
       
        m_Salsa2D.SetAudioClip(audio);

        m_Salsa2D.audioSrc.volume = 1;

        m_Salsa2D.Play();
    }

    public void StopVoice()
    {
        m_Salsa2D.Stop();        
    }

    private AudioClip getAudioClip(string path)
    {
        AudioClip tmpAudio = null;
              
        tmpAudio = Resources.Load(path) as AudioClip;

        if (tmpAudio == null)
        {
            Debug.LogError("！！！！！！！！！！！！！！声音位置：" + path + "错误");
        }

        return tmpAudio;
    }
}
