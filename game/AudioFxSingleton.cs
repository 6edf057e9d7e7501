/*
 * Plays one-shot sound effects through the AudioSource components on one persistent object, and
 * each source acts as a numbered channel. The first copy to wake becomes the shared instance and
 * survives scene loads. Later copies push their isSound setting onto it and destroy themselves.
 * Callers either target a channel with SetClip or let SetEffect pick the first idle one. While
 * isSound is false, play and stop requests do nothing.
 */
using UnityEngine;

public class AudioFxSingleton : MonoBehaviour {
	static AudioFxSingleton instance=null;
	
	AudioSource[] aSources;
	
	public bool isSound=true;
	
	public static AudioFxSingleton Instance {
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
	
	public void StopClip(int index){
		if (index<GetNumberOfChannels()){
			if (isSound){
				aSources[index].Stop();
			}
		}else{
			throw new UnityException("ESTAS USANDO UN INDICE MAYOR AL NUMERO DE CANALES");
		}
	}
	
	public void SetClip(int index,AudioClip clip, float volume){
		if (index<GetNumberOfChannels()){
			
			if (isSound){
				aSources[index].volume=volume;
				aSources[index].clip=clip;
				aSources[index].Play();
			}
		}else{
			throw new UnityException("ESTAS USANDO UN INDICE MAYOR AL NUMERO DE CANALES");
		}
	}
	
	public void SetClip(int index,AudioClip clip){
		this.SetClip(index,clip,1f);
	}

    public void SetEffect(AudioClip clip) {
        SetEffect(clip, 1f);
    }

    public void SetEffect(AudioClip clip,float volume) {
        // Takes the lowest-numbered channel that is not playing; if every channel is busy, the
        // clip is silently dropped.
        for (int i = 0; i < aSources.Length; i++){
            if (aSources[i].isPlaying == false){
                SetClip(i,clip,volume); break;
            }
        }       
    }


    void Awake () {

        if (instance != null && instance != this) {
			
			for (int i=0;i<instance.GetNumberOfChannels();i++){
				instance.aSources[i].enabled=isSound;
                instance.aSources[i].loop = false;
			}
           
			Destroy (this.gameObject);
			return;
        }
		// Channel numbers follow the order GetComponents returns, and loop is forced off so each
		// clip plays once.
		aSources=this.GetComponents<AudioSource>();
		
		for (int i=0;i<GetNumberOfChannels();i++){
			aSources[i].enabled=isSound;
            aSources[i].loop = false;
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
