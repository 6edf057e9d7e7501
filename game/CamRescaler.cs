using UnityEngine;

[System.Serializable]
public class CamRescaler : MonoBehaviour {

	// Use this for initialization
	public virtual void  Start () {
		// -1 keeps the screen from dimming during play.
		Screen.sleepTimeout = -1;
		// Forces a 5:3 aspect whatever the screen shape.
		Camera.main.aspect = 5.0f / 3.0f;
	}
}
