/*
 * A click removes the most recently selected player from GameData.
 */
using UnityEngine;

public class UndoCharSelection : MonoBehaviour
{
	private GameData gameData;
	public void Start()
	{
		gameData = (GameData)FindObjectOfType(typeof(GameData));
	}
	
	public void OnMouseDown()
	{
		gameData.RemoveLastPlayer();
	}
}
