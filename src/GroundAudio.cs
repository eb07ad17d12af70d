using UnityEngine;

public class GroundAudio : MonoBehaviour
{
    public AudioClip groundAudio;


    // audio levels are affected by these factors:
    public float groundAudioPitchFactor;          // groundAudioPitchFactor multiplies the pitch of Ground tire skid


    AudioSource groundAudioSource;

    public float groundAudioVolume = 1.0f;        // sets Ground tire skid.
    public float maxDistance = 30f;


    // Use this for initialization
    void Start()
    {
        // The clip starts at volume 0. FixedUpdate sets the real volume.
        groundAudioSource = CreateAudioSource(groundAudio,true, true, transform.position);
    }

    void FixedUpdate()
    {

        // Follows the sound setting each physics step, restarting or stopping the loop as it
        // changes.
        if (GameSave.instance.sound)
        {
            groundAudioSource.volume = groundAudioVolume;
            groundAudioSource.pitch = groundAudioPitchFactor;

            if (!groundAudioSource.isPlaying)
            {
                groundAudioSource.Play();
            }
        }
        else
        {
            groundAudioSource.volume = groundAudioVolume;
            groundAudioSource.pitch = groundAudioPitchFactor;
            if (groundAudioSource.isPlaying)
            {
                groundAudioSource.Stop();
            }
        }

    }

    // Sets up and adds new audio source to the gane object
    private AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately, Vector3 position)
    {

        var source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.maxDistance = maxDistance;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.spatialBlend = 1.0f;     // 3D
        if (loop)
        {
            source.volume = 0;
            // Looping sources start silent and are faded in by the caller.
            source.loop = true;       // we will manage the audio to loop so that it works better for the conditional sounds
        }
        else
        {
            source.loop = false;
        }

        if (playImmediately)
        {
            source.Play();
        }
        return source;
    }



}
