/*
 * Sets up each scene's audio from inspector data. On Start it lines its clip list up with the
 * music singleton's channels, fades out surplus channels and starts only those whose clip differs,
 * then fades out every looping effect channel. Its other methods pause, resume or fade out the
 * music and effect singletons. It reads the singletons' Instance properties, so their objects must
 * have woken before Start runs.
 */
using UnityEngine;

public class AudioMusicManager : MonoBehaviour {
	
	public AudioClip[] audioClips;
	/// <summary>
	/// One volume per clip, paired by index with audioClips; Start throws when the two counts
	/// differ.
	/// </summary>
	public float[] volumes;
	
	
    // Use this for initialization
    void Start () {
		
		if (audioClips.Length!=volumes.Length){
			throw new UnityException("Set same volumes as audioclips");
		}

        // Channels past the last clip are faded out: with three channels and two clips, only
        // channel 2 stops.
        for (int i = audioClips.Length; i < AudioMusicSingleton.Instance.GetNumberOfChannels(); i++) {
            AudioMusicSingleton.Instance.StopChannel(i);
        }
        
        // The smaller of the channel count and the clip count, so clips beyond the available
        // channels are ignored.
        int playChannels=(AudioMusicSingleton.Instance.GetNumberOfChannels()>audioClips.Length)?audioClips.Length : AudioMusicSingleton.Instance.GetNumberOfChannels();
        for (int i = 0; i < playChannels; i++){
            // A channel already playing the same clip is left alone, so music continues across
            // scenes without restarting; one that is fading out gets the clip again.
            if((null==AudioMusicSingleton.Instance[i] || !AudioMusicSingleton.Instance[i].Equals(audioClips[i]) || AudioMusicSingleton.Instance.IsFadingOut(i))) {
                AudioMusicSingleton.Instance.SetClip(i, audioClips[i], volumes[i]);
            }
		}

        for (int i = 0; i < AudioLoopFxSingleton.Instance.GetNumberOfChannels(); i++)
        {
            AudioLoopFxSingleton.Instance.StopChannel(i);
        }

    }

    public void FadeOutAll() {
        Debug.Log("FadeOutAll");
        for (int i = 0; i < AudioMusicSingleton.Instance.GetNumberOfChannels(); i++) {
            Debug.Log("FadeOutAll_" + i);
            AudioMusicSingleton.Instance.StopChannel(i);
        }
    }

    public void PauseMusic() {
        for (int i = 0; i < AudioMusicSingleton.Instance.GetNumberOfChannels(); i++) {
            AudioMusicSingleton.Instance.PauseChannel(i);
            // Clearing isSound makes SetClip ignore requests until ResumeMusic sets it back.
            AudioMusicSingleton.Instance.isSound = false;
        }
    }

    public void ResumeMusic() {
        for (int i = 0; i < AudioMusicSingleton.Instance.GetNumberOfChannels(); i++) {
            AudioMusicSingleton.Instance.ResumeChannel(i);
            AudioMusicSingleton.Instance.isSound = true;
        }
    }

    public void PauseFx() {
        if(null !=AudioFxSingleton.Instance) {
            for (int i = 0; i < AudioFxSingleton.Instance.GetNumberOfChannels(); i++) {
                // Only the flag changes here: effects already playing go on, but new SetClip and
                // StopClip calls are ignored.
                AudioFxSingleton.Instance.isSound = false;
            }

        }
        if(null !=AudioLoopFxSingleton.Instance) {
            for (int i = 0; i < AudioLoopFxSingleton.Instance.GetNumberOfChannels(); i++) {
                AudioLoopFxSingleton.Instance.PauseChannel(i);
                AudioLoopFxSingleton.Instance.isSound = false;
            }
        }
        
    }

    public void ResumeFx() {
        if(null !=AudioFxSingleton.Instance) {
        for (int i = 0; i < AudioFxSingleton.Instance.GetNumberOfChannels(); i++) {
            AudioFxSingleton.Instance.isSound = true;
        }

        }
        if(null !=AudioLoopFxSingleton.Instance) {
            for (int i = 0; i < AudioLoopFxSingleton.Instance.GetNumberOfChannels(); i++) {
                AudioLoopFxSingleton.Instance.ResumeChannel(i);
                AudioLoopFxSingleton.Instance.isSound = true;
            }
        }

    }

   
}
