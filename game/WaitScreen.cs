using UnityEngine;

[System.Serializable]
public class WaitScreen : MonoBehaviour
{
	public float timeToAwake = 2f;
	private float life;
	public bool autoChange=false;

	public int nextScene;
	
	// Use this for initialization
	public virtual void Start ()
	{
		life = 0;
		PlayerPrefs.SetInt("GameRunning",0);
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		life += Time.deltaTime;
		
		// Clicks are ignored for the first timeToAwake seconds; after that autoChange loads
		// without waiting for one.
		if(life >= timeToAwake)
			if(autoChange || Input.GetMouseButtonDown(0)) {
				GameObject.Find("Fader").GetComponent<sceneFade>().FadeAndLoad(1f,nextScene);
				// Asked once; this screen's updates end here.
				enabled = false;
			}
	}
}
