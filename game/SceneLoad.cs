/*
 * Two press handlers that ask the object named "Fader" to fade over one second and load scene
 * sceneToLoad, with isWorking letting only the first press through. SceneLoadButton reacts to
 * mouse down and greys its sprite; SceneLoadUpdate raycasts each frame and calls DoIt when the ray
 * hits its own collider.
 */
using UnityEngine;

[System.Serializable]
public class SceneLoadButton : MonoBehaviour
{

	public int sceneToLoad = 1;
	private bool isWorking = false;
	public virtual void OnMouseDown()
	{
		if (!isWorking) 
		{	
			isWorking = true;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (null != sr)
				sr.material.color = Color.gray;
			GameObject.Find("Fader").GetComponent<sceneFade>().FadeAndLoad(1f,sceneToLoad);
		}
	}
}
[System.Serializable]
public class SceneLoadUpdate : MonoBehaviour
{

	public int sceneToLoad = 1;
	private bool isWorking = false;
	public virtual void Update()
	{
		RaycastHit hit = new RaycastHit();
		Ray ray = new Ray();
		// A single touch takes priority; with exactly one touch the mouse branch is skipped.
		if(Input.touchCount==1)
		{
				ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray,out hit))
				if(hit.collider==collider)
					{
						DoIt();
					}
		}
		else if(Input.GetMouseButton(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray,out hit))
				if(hit.collider==collider)
					{
						DoIt();
					}
		}
	}
	public virtual void DoIt()
	{
		// Set once and never cleared, so a held press requests only one fade.
		if (isWorking) return;
		isWorking = true;
		// Time scale persists across scene loads, so a paused value would otherwise carry over.
		Time.timeScale = 1;
		GameObject.Find("Fader").GetComponent<sceneFade>().FadeAndLoad(1f,sceneToLoad);
	}
}
