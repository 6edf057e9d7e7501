/*
 * A click sets the GameRunning preference to 0 and calls FadeAndLoad.
 */
using UnityEngine;

public class GoToCharSelection : MonoBehaviour
{
	public void OnMouseDown()
	{
	    PlayerPrefs.SetInt("GameRunning", 0);
		GameObject.Find("Fader").GetComponent<sceneFade>().FadeAndLoad(1f, 3);
	}
	
}
