/*
 * Language button. The first click stores langSuffix in preferences, enlarges the button, starts
 * FadeAndLoad and marks every Button-tagged LangSelector as pulsed, so later clicks on any of them
 * do nothing.
 */
using UnityEngine;

public class LangSelector : MonoBehaviour
{
	public string langSuffix = string.Empty;
	public int sceneToLoad = -1;
	private bool pulsed;
	
	public void OnMouseDown()
	{
		if (!pulsed)
		{
			PlayerPrefs.SetString("LangSuffix",langSuffix);
			this.gameObject.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
			
			GameObject.Find("Fader").GetComponent<sceneFade>().FadeAndLoad(1f, sceneToLoad);
			foreach (var b in GameObject.FindGameObjectsWithTag("Button"))
			{
				b.GetComponent<LangSelector>().SetPulsed();
			}
		}
	}
	
	public void SetPulsed()
	{
		pulsed = true;
	}
}
