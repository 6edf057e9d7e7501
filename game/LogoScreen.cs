/*
 * Splash screen. GameRunning is reset to 0 first. After timeToAwake seconds, a Basque, Spanish or
 * English system language stores its LangSuffix and fades to nextScene; any other language fades
 * to langSelectScene instead.
 */
using UnityEngine;

public class LogoScreen : MonoBehaviour
{
	public float timeToAwake = 2;
	private float life;
	private int nextScene = 1;
	private int langSelectScene = 5;
	
	
	public void Start()
	{
		life = 0;
		PlayerPrefs.SetInt("GameRunning", 0);
		Invoke("NextScene", timeToAwake);
	}
	
	public void NextScene()
	{
		var scene = langSelectScene;
		switch(Application.systemLanguage)
		{
			case SystemLanguage.Basque:
				PlayerPrefs.SetString("LangSuffix","eu");
				scene = nextScene;
				break;
			case SystemLanguage.Spanish:
				PlayerPrefs.SetString("LangSuffix","es");
				scene = nextScene;
				break;
			case SystemLanguage.English:
				PlayerPrefs.SetString("LangSuffix","en");
				scene = nextScene;
				break;
		}
		GameObject.Find("Fader").GetComponent<sceneFade>().FadeAndLoad(1f, scene);
	}
}
