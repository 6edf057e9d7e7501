/*
 * Plays background music on the AudioSource channels of one persistent object, fading each channel
 * in on SetClip and out on StopChannel. The per-channel flag in isChannelOn decides which of the
 * two fade coroutines keeps running. A finished fade-out clears the channel's clip, and callers
 * can see this through IsFadingOut and the clip indexer. The first instance survives scene loads,
 * and later copies hand their isSound value to it before destroying themselves.
 */
using UnityEngine;
using System.Collections;

public class AudioMusicSingleton : MonoBehaviour {
	
	static AudioMusicSingleton instance=null;
	
	AudioSource[] aSources;
	
    /// <summary>
    /// Target volume for each channel's fade-in, set by SetClip.
    /// </summary>
    float [] aVolumes;
    bool [] isChannelOn;
    public bool isSound = true;
	
	public static AudioMusicSingleton Instance {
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

	public bool IsFadingOut(int index){
		// A stopped channel that still holds a clip has not finished its fade-out, because
		// FadeOutChannel nulls the clip only at the end.
		return !isChannelOn[index] && null != aSources[index].clip;
	}
	
	
	public void SetClip(int index,AudioClip clip, float volume){
		if (index<GetNumberOfChannels()){
			
			// With isSound false the request is dropped and the channel keeps whatever it had.
			if (isSound){
                aVolumes[index]=volume;
                aSources[index].clip = clip;
				aSources[index].volume=0;
		      
                
                isChannelOn[index] = true;
                // Starting by name lets a new fade-in run alongside a fade-out already in
                // progress; the flag set just above is what makes that fade-out give up.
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
        
        while (isChannelOn[index]  && aSources[index].volume< aVolumes[index])
        {
            aSources[index].volume+= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        // Skipped after an early exit, so a fade-out starts from the volume reached.
        if (isChannelOn[index])
            aSources[index].volume = aVolumes[index];
    }

    public IEnumerator FadeOutChannel(int index)
    {
        
        // Fades down one unit per second; a SetClip during the fade ends the loop and keeps its
        // clip.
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

    public void PauseChannel(int index) {
        aSources[index].Pause();
    }

    public void ResumeChannel(int index) {
        aSources[index].Play();
    }

    public void SetVolume(int index,float volume) {
        aSources[index].volume = volume;
    }

    void Awake () {

        if (instance != null && instance != this) {
			
			// The surviving instance takes this later copy's isSound to enable or disable its
			// sources.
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
            // Keeps the sources at the main camera's position each frame, after movement done in
            // Update.
            instance.transform.position = Camera.main.transform.position;
        }
    }

}
