/*
 * Moves a camera over a board. In free mode, one-finger drags and mouse drags pan it in x and z,
 * and a two-finger horizontal pinch raises or lowers it in y, with each move clamped by
 * CheckCamLimits. In follow mode it smooth-damps x and z toward a target. ChangeCamera and
 * RestoreCamera store new limits and a new Camera.main orthographic size, which Update then
 * reaches over a given time. Start saves the starting limits and size for RestoreCamera, and Lock
 * and Unlock switch input off and on.
 */
using UnityEngine;

[System.Serializable]
public class CamController : MonoBehaviour {

	public Transform target;
	public float smoothTime = 0.3f;
	/// <summary>
	/// SmoothDamp velocity state for x and z, kept between frames so the follow motion eases; x
	/// starts at 0.5 rather than at rest.
	/// </summary>
	float xVelocity = 0.5f;
	float zVelocity;
	float yOffSet;

	/// <summary>
	/// Only x is read, as the offset added to the target's x in follow mode.
	/// </summary>
	public Vector2 camPosOffset = new Vector2(100,100);

	/// <summary>
	/// World-space bounds applied by CheckCamLimits: x between left and right, z between down and
	/// up, and y between the two zoom limits.
	/// </summary>
	public float camLimitLeft = -200;
	public float camLimitRight = -50;
	public float camLimitUp = 145;
	public float camLimitDown = -1000;
	public float camLimitZoomUp = 1;
	public float camLimitZoomDown = 0.3f;
	/// <summary>
	/// Snapshot taken in Start for RestoreCamera; the temp fields hold whichever goal ChangeCamera
	/// or RestoreCamera last set.
	/// </summary>
	private float defaultCamLimitLeft;
	private float defaultCamLimitRight;
	private float defaultCamLimitUp;
	private float defaultCamLimitDown;
	private float defaultCamSize;
	private float tempCamLimitLeft;
	private float tempCamLimitRight;
	private float tempCamLimitUp;
	private float tempCamLimitDown;
	private float tempCamSize;

	private bool isMoving = false;
	float moveTime;
	float moveLife;

	/// <summary>
	/// Start sets this false whenever a target exists, so free mode is what runs unless other code
	/// sets it again.
	/// </summary>
	public bool mustFollow = true;
	Vector3 mouseInputStart;
	private float camSpeed = 0.3f;
	/// <summary>
	/// Mouse drags move the camera only once the pointer is more than this many pixels from where
	/// the press began.
	/// </summary>
	private float moveMargin = 30;
	private int lastZoomMag = 0;
	private float zoom;
	private Vector2 zoomMargins = new Vector2 (-1, 0);
	private float zoomSpeed = 0.1f;
	private float totalZoom = 0;

	Vector3 _initialPosition;
	float _initialFingerDistance;

	/// <summary>
	/// While true, Update skips touch and mouse input, but transitions and follow mode still run.
	/// </summary>
	public bool isLock = false;

	// Use this for initialization
	public virtual void  Start () {
		if(target){
			yOffSet = transform.position.y  - target.position.y;
			defaultCamLimitLeft = camLimitLeft;
			defaultCamLimitRight = camLimitRight;
			defaultCamLimitUp = camLimitUp;
			defaultCamLimitDown = camLimitDown;
			defaultCamSize = Camera.main.orthographicSize;

			mustFollow=false;
			zoom = 0;
			totalZoom = 0;
		}
	}
	
	// Update is called once per frame
	public virtual void  Update () {

		if(isMoving){
			// Each frame covers its share of what is left over the time left, so the limits and the
			// size reach the stored values together when moveLife reaches moveTime.
			moveLife += Time.deltaTime;
			// Example: moveTime 1 and steady 0.25 s frames give k of 0.25, 1/3, 0.5 and then 1, so
			// the fourth frame lands exactly; a moveTime of 0 snaps in one frame.
			float k = moveLife >= moveTime ? 1 : Time.deltaTime / (moveTime - moveLife + Time.deltaTime);
			camLimitLeft = Mathf.Lerp(camLimitLeft, tempCamLimitLeft, k);
			camLimitRight = Mathf.Lerp(camLimitRight, tempCamLimitRight, k);
			camLimitUp = Mathf.Lerp(camLimitUp, tempCamLimitUp, k);
			camLimitDown = Mathf.Lerp(camLimitDown, tempCamLimitDown, k);
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, tempCamSize, k);
			isMoving = moveLife < moveTime;
		}

		// Without a target nothing below runs, though a transition above still finishes.
		if(!target)
			return;

		if(!mustFollow){
			
			if(!isLock){
				int fingerCount = Input.touchCount;

				if(fingerCount == 1){
					// The camera moves against the finger's delta on both axes, with screen y
					// mapped to world z, scaled by 0.15 and frame time.
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z -Input.GetTouch(0).deltaPosition.y * Time.deltaTime * 0.15f);
					transform.position = new Vector3(transform.position.x - Input.GetTouch(0).deltaPosition.x * Time.deltaTime*0.15f, transform.position.y, transform.position.z);
					CheckCamLimits();

				}else if(fingerCount == 2 ){
					// The height change is the left finger's horizontal delta minus the right
					// finger's: spreading the fingers lowers y and pinching raises it, within the
					// zoom limits.
					transform.position = new Vector3(transform.position.x, transform.position.y + 
					                                 (Input.touches[0].position.x >= Input.touches[1].position.x ? 
					                                  (Input.touches[1].deltaPosition.x - Input.touches[0].deltaPosition.x)*Time.deltaTime*0.1f: 
					                                  (Input.touches[0].deltaPosition.x - Input.touches[1].deltaPosition.x) * Time.deltaTime* 0.1f), transform.position.z);
					CheckCamLimits();

				}else{
					lastZoomMag = 0;

					if(Input.GetMouseButtonDown (0)){
						mouseInputStart = Input.mousePosition;
					}else if(Input.GetMouseButton(0)){
						Vector3 mouseInputActual = Input.mousePosition;
						float absMouseXDistance = mouseInputActual.x-mouseInputStart.x;

						if(absMouseXDistance<0)
							absMouseXDistance *= -1;

						float absMouseYDistance = mouseInputActual.y-mouseInputStart.y;
						if(absMouseYDistance<0)
							absMouseYDistance*= -1;

						// Speed is fixed at camSpeed per second whatever the drag length; the
						// direction is opposite to the drag, with screen y mapped to world z.
						if(mouseInputActual.x > mouseInputStart.x && absMouseXDistance > moveMargin){
							transform.position = new Vector3(transform.position.x - camSpeed*Time.deltaTime,transform.position.y,transform.position.z);
						}
						if(mouseInputActual.x < mouseInputStart.x && absMouseXDistance > moveMargin){
							transform.position = new Vector3(transform.position.x + camSpeed*Time.deltaTime,transform.position.y,transform.position.z);
						}

						if(mouseInputActual.y > mouseInputStart.y && absMouseYDistance > moveMargin){
							transform.position = new Vector3(transform.position.x, transform.position.y,transform.position.z-camSpeed*Time.deltaTime);
						}
						if(mouseInputActual.y < mouseInputStart.y && absMouseYDistance > moveMargin){
							transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+camSpeed*Time.deltaTime);
						}

						CheckCamLimits();
					}
				}
			}

		}else{

			// Any accumulated zoom along the view direction is undone before following.
			if(totalZoom != 0)
				transform.position-= totalZoom * transform.forward;
			
			totalZoom = 0;
			lastZoomMag = 0;
			zoom = 0;

			float posX = target.position.x + camPosOffset.x;
			// The goal z sits further back as the camera rises: at y 0.3 it is target z minus
			// 0.35, at y 0.8 target z minus 0.55.
			float posZ = target.position.z - 0.35f - 0.2f * (transform.position.y - 0.3f)/0.5f; 

			// Only x and z are damped and y is left as it is; follow mode does not call
			// CheckCamLimits, so the limits do not bound it.
			float smoothX = Mathf.SmoothDamp(transform.position.x, posX, ref xVelocity, smoothTime);
			float smoothZ = Mathf.SmoothDamp(transform.position.z, posZ, ref zVelocity, smoothTime);

			transform.position = new Vector3(transform.position.x, transform.position.y, smoothZ);
			transform.position = new Vector3(smoothX, transform.position.y, transform.position.z);
		}


	}

	public virtual void CheckCamLimits(){

		// Each axis uses an else-if pair, so at most one of its two bounds is applied per call.
		if(transform.position.z < camLimitDown)
			transform.position = new Vector3(transform.position.x, transform.position.y, camLimitDown);
		else if(transform.position.z > camLimitUp)
			transform.position = new Vector3(transform.position.x, transform.position.y, camLimitUp);

		if(transform.position.x > camLimitRight)
			transform.position = new Vector3(camLimitRight, transform.position.y, transform.position.z);
		else if(transform.position.x < camLimitLeft)
			transform.position = new Vector3(camLimitLeft, transform.position.y , transform.position.z);

		if(transform.position.y > camLimitZoomUp)
			transform.position = new Vector3(transform.position.x, camLimitZoomUp, transform.position.z);
		else if(transform.position.y < camLimitZoomDown)
			transform.position = new Vector3(transform.position.x, camLimitZoomDown, transform.position.z);
	}

	/// <summary>
	/// Stores the target limits and size; Update brings the camera to them over timeToObj seconds.
	/// </summary>
	public virtual void ChangeCamera(float newSize, float newLimitLeft, float newLimitRight, float newLimitDown, float newLimitUp, float timeToObj){

		tempCamLimitUp = newLimitUp;
		tempCamLimitDown = newLimitDown;
		tempCamLimitLeft = newLimitLeft;
		tempCamLimitRight = newLimitRight;
		tempCamSize = newSize;
		isMoving = true;
		moveTime = timeToObj;
		moveLife = 0;
	}

	/// <summary>
	/// Brings back, like ChangeCamera, the limits and size saved in Start; those are zero unless
	/// Start ran with a target set.
	/// </summary>
	public virtual void RestoreCamera(float timeToObj){

		tempCamLimitUp = defaultCamLimitUp;
		tempCamLimitDown = defaultCamLimitDown;
		tempCamLimitLeft = defaultCamLimitLeft;
		tempCamLimitRight = defaultCamLimitRight;
		tempCamSize = defaultCamSize;
		isMoving = true;
		moveTime = timeToObj;
		moveLife = 0;
	}

	public virtual void Lock(){
		isLock = true;
	}

	public virtual void Unlock(){
		isLock = false;
	}
}
