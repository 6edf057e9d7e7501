/*
 * Makes the object wobble by adding to the raw x and z quaternion components each frame. Every
 * crazyRatio seconds it picks new drift rates that pull back toward the stored start values plus a
 * random jitter.
 */
using UnityEngine;

[System.Serializable]
public class MagicCamera : MonoBehaviour {

	public float actX;
	public float rangeX = 0.1f;

	public float actY;
	public float rangeY = 0.1f;

	public float speed = 1;

	public float crazyRatio = 0.5f;
	public float life = 0;

	public bool move;
	public Vector3 startRot;

	// Use this for initialization
	public virtual void Start () {
		life = 0;
		move = true;
		// startRot holds raw quaternion components, not Euler angles.
		startRot.x = transform.rotation.x;
		startRot.z = transform.rotation.z;
		startRot.y = transform.rotation.y; 
	}
	
	// Update is called once per frame
	public virtual void Update () {

		if(!move)
			return;

		life += Time.deltaTime;

		transform.rotation = new Quaternion(transform.rotation.x + actX*speed*Time.deltaTime, 
		                                    transform.rotation.y, 
		                                    transform.rotation.z, 
		                                    transform.rotation.w);
		transform.rotation = new Quaternion(transform.rotation.x, 
		                                    transform.rotation.y, 
		                                    transform.rotation.z +actY*speed*Time.deltaTime, 
		                                    transform.rotation.w);

		if(life > crazyRatio){
			life = 0;
			// Example: with rangeX 0.1 the jitter lies between -0.05 and 0.05, so if x is 0.02
			// above its start, actX is -0.02 plus that jitter.
			actX = -transform.rotation.x + startRot.x + (Random.Range(0,rangeX)-rangeX/2);
			// actY is computed from the y component, but Update adds it to z.
			actY = -transform.rotation.y + startRot.y + (Random.Range(0,rangeY)-rangeY/2);
		}

	}
}
