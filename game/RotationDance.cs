/*
 * Swings the object back and forth about its starting local Euler angles by plus and minus
 * rotationOffset, each half taking timeToLoop/2 with LeanTween easing. RotationRight and
 * RotationLeft schedule each other through Invoke. Once mustRotate is false, the next scheduled
 * call invokes RestorePosition instead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RotationDance : MonoBehaviour {

	public Vector3 rotationOffset =  new Vector3(0f,0f,10f);

	public LeanTweenType type = LeanTweenType.easeInOutCubic;

	public float timeToLoop = 3f;

	public bool mustRotate;

	Vector3 initRotation;

	// Use this for initialization
	public virtual void Start () {
		
		initRotation = transform.localEulerAngles;

		if(mustRotate){
			// The swing starts from the left extreme so the first half sweeps the full range.
			transform.localEulerAngles = initRotation-rotationOffset;
			RotationRight();
		}
	}

	void RotationRight(){
		if(mustRotate){
			LeanTween.rotateLocal( gameObject, initRotation+rotationOffset, timeToLoop/2, 
			                      new Hashtable(){{"ease",type}});
			
			Invoke("RotationLeft",timeToLoop/2);
		}else
			Invoke("RestorePosition",timeToLoop/2);
	}

	void RotationLeft(){
		if(mustRotate){
			LeanTween.rotateLocal( gameObject, initRotation-rotationOffset , timeToLoop/2,
			                      new Hashtable(){{"ease",type}});
			
			Invoke("RotationRight",timeToLoop/2);
		}else
			Invoke("RestorePosition",timeToLoop/2);
	}

	public virtual void RestorePosition(){
		// Resets to zero angles, not to initRotation.
		transform.localEulerAngles = new Vector3(0,0,0);
	}

	public virtual void StartRotating(){
		// Already swinging: the running chain goes on.
		if(mustRotate) return;
		mustRotate = true;
		RotationRight();
	}

	public virtual void EndRotation(){
		// A tween and an Invoke already running go on, so RestorePosition runs again about half a
		// loop later.
		RestorePosition();
		mustRotate = false;
	}
}
