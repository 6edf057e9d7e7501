/*
 * Rolls a pair of dice. A click first asks the GameController on the object named Tablero whether
 * a roll is allowed through RollDice. If it is, both dice spin in Update for rotationTime seconds
 * with a sound. Each die is then tweened to the preset rotation of the face chosen by SetDice and
 * set there exactly shortly after. SetDice must run before the spin ends, since StopRolling reads
 * wantedValues.
 */
using UnityEngine;

[System.Serializable]
public class Dice : MonoBehaviour {

	public AudioClip sound;
	public GameObject dice_1;
	public GameObject dice_2;

	Vector3 dice_1Rotation = new Vector3(0.5f,0.5f,0.5f);
	Vector3 dice_2Rotation = new Vector3(1f,0.5f,-1f);
	float rotationSpeed = 20f;
	float rotationTime = 2;
	bool rolling = false;

	public Vector3[] rotationDestiny_1 = new Vector3[6];
	public Vector3[] rotationDestiny_2 = new Vector3[6];

	public Vector2 wantedValues = new Vector2(0,0);

	public virtual void OnMouseDown(){
		if(GameObject.Find("Tablero").GetComponent<GameController>().RollDice())
			DoADiceRoll();
	}

	public virtual void DoADiceRoll(){
		rolling = true;
		AudioFxSingleton.Instance.SetEffect(sound);
		Invoke("StopRolling", rotationTime);
	}

	public virtual void StopRolling(){
		rolling = false;
		LeanTween.rotateLocal(dice_1, rotationDestiny_1[(int)wantedValues.x], 0.2f, null);
		LeanTween.rotateLocal(dice_2, rotationDestiny_2[(int)wantedValues.y], 0.2f, null);		
		// 0.3 s is later than the 0.2 s tweens, so the exact preset rotation is written whatever
		// the tween left.
		Invoke("ForceResultRotation",0.3f);
	}

	public virtual void ForceResultRotation(){
		Quaternion rotation_1 = dice_1.transform.localRotation;
		rotation_1.eulerAngles = rotationDestiny_1[(int)wantedValues.x];
		dice_1.transform.localRotation = rotation_1;
		Quaternion rotation_2 = dice_2.transform.localRotation;
		rotation_2.eulerAngles = rotationDestiny_2[(int)wantedValues.y];
		dice_2.transform.localRotation = rotation_2;
	}

	public virtual void SetDice(int val_1, int val_2){
		// Stored zero-based: a value of 1 picks preset 0 and 6 picks preset 5, so each value must
		// lie from 1 to 6.
		wantedValues.x = val_1-1;
		wantedValues.y = val_2-1;
	}

	public virtual void Update(){
		if(rolling){
			// Rotation per call is fixed, not scaled by frame time.
			dice_1.transform.Rotate(dice_1Rotation*rotationSpeed);
			dice_2.transform.Rotate(dice_2Rotation*rotationSpeed);
		}
	}
}
