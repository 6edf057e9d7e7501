/*
 * Plays looping ambient sounds on the AudioSource channels of one persistent object, fading each
 * channel in and out instead of cutting it. SetClip and StopChannel only set the per-channel flag
 * and start a coroutine. FadeInChannel and FadeOutChannel check that flag every frame, so the last
 * call wins and the other fade stops early. aVolumes holds each channel's target volume for the
 * fade-in. As in the other audio singletons, the first instance survives scene loads and later
 * copies destroy themselves.
 */
using UnityEngine;
using System.Collections;

public class AudioLoopFxSingleton : MonoBehaviour {
	
	static AudioLoopFxSingleton instance=null;
	
	AudioSource[] aSources;

    /// <summary>
    /// Target volume per channel, written by SetClip and read by the fade-in; Awake sizes it to the
    /// channel count.
    /// </summary>
    float[] aVolumes;
	

    /// <summary>
    /// True from SetClip until StopChannel; the two fade coroutines read it each frame to decide
    /// whether to keep going.
    /// </summary>
    bool[] isChannelOn;

    public bool isSound = true;
	
	public static AudioLoopFxSingleton Instance {
		get {
			return instance;
		}
	}
	
	public AudioClip this[int i]{
		get{
			return aSources[i].clip;
		}
	}
	
	public int GetNumberOfChannels(){
		return aSources.Length;
	}
	
	
	public void SetClip(int index,AudioClip clip, float volume){
		if (index<GetNumberOfChannels()){
			
			if (isSound){
                Debug.Log("Start channel fx loop: " + index);
                aVolumes[index]=volume;
				aSources[index].clip=clip;
			    // Starts silent so the fade-in ramps up from zero.
			    aSources[index].volume=0;
                isChannelOn[index] = true;
                StartCoroutine ("FadeInChannel", index);
			}
		}else{
			throw new UnityException("ESTAS USANDO UN INDICE MAYOR AL NUMERO DE CANALES");
		}
	}
	
	public void SetClip(int index,AudioClip clip){
		this.SetClip(index,clip,1f);
	}

    public void StopChannel(int index)
    {

        if(index<GetNumberOfChannels()) {
            Debug.Log("Stop channel fx loop: " + index);
            isChannelOn[index] = false;
            StartCoroutine("FadeOutChannel", index);
        }else
        {
            throw new UnityException("ESTAS USANDO UN INDICE MAYOR AL NUMERO DE CANALES");
        }
    }

    public IEnumerator FadeInChannel(int index)
    {
        aSources[index].Play();
        
        // Volume rises by Time.deltaTime each frame, one unit per second: a target of 0.5 at 60
        // frames per second takes about 30 frames.
        while (isChannelOn[index]  && aSources[index].volume< aVolumes[index])
        {
            aSources[index].volume+= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        // Snaps to the exact target, unless a stop flipped the flag and its fade-out goes on from here.
        if (isChannelOn[index])
            aSources[index].volume = aVolumes[index];
    }

    public IEnumerator FadeOutChannel(int index)
    {
        
        // If SetClip runs again during the fade, the loop ends early and the new clip is left
        // playing.
        while (!isChannelOn[index] && aSources[index].volume>0)
        {
            aSources[index].volume -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        if (!isChannelOn[index]) {
            aSources[index].clip = null;
            aSources[index].Stop();
        }
    }
    /// <summary>
    /// Pause the channel
    /// </summary>
    public void PauseChannel(int index) {
        aSources[index].Pause();
    }
    /// <summary>
    /// Resume the channel
    /// </summary>
    public void ResumeChannel(int index) {
        aSources[index].Play();
    }

    public void SetVolume(int index,float volume) {
        // Sets the volume directly without touching aVolumes; a running fade keeps stepping from
        // this value.
        aSources[index].volume = volume;
    }

    void Awake () {

        if (instance != null && instance != this) {
			
			for (int i=0;i<instance.GetNumberOfChannels();i++){
				instance.aSources[i].enabled=isSound;
                instance.aSources[i].loop = true;
			}
           
			Destroy (this.gameObject);
			return;
        }
		aSources=this.GetComponents<AudioSource>();
        aVolumes = new float[GetNumberOfChannels()];
        isChannelOn = new bool[GetNumberOfChannels()];
		
		for (int i=0;i<GetNumberOfChannels();i++){
			aSources[i].enabled=isSound;
            aSources[i].loop = true;
		}
		

        instance = this;
        DontDestroyOnLoad(instance);
    }

    void LateUpdate()
    {

        if (null != instance)
        {
            instance.transform.position = Camera.main.transform.position;
        }
    }

}
