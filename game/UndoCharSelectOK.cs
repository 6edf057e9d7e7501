/*
 * Colours the undo button activate while at least one player is selected and deactivate otherwise.
 * It polls GameData.players each frame and repaints only when the state changes.
 */
using UnityEngine;

public class UndoCharSelectOK : MonoBehaviour
{
	private int activeOK;
	public Color deactivate;
	public Color activate;
	
	public void Start()
	{
		GetComponent<SpriteRenderer>().material.color = deactivate;
	}
	
	public void Update()
	{
		var players = GameData.players;
		if (activeOK == 0 && players >= 1)
			Activate();
		if (activeOK == 1 && players < 1)
			Deactivate();
	}
	
	public void Activate()
	{
		activeOK = 1;
		GetComponent<SpriteRenderer>().material.color = activate;
	}
	
	public void Deactivate()
	{
		activeOK = 0;
		GetComponent<SpriteRenderer>().material.color = deactivate;
	}
	

}
