/*
 * One clickable portrait per playerId. A click toggles that id in GameData. Update greys selected
 * portraits and sends Init only to the most recently added one, and Stop to every other portrait.
 */
using UnityEngine;

public class CharSelector : MonoBehaviour
{
	/// <summary>
	/// Static and shared by every portrait, so CharSelectOK clearing it locks all selectors at
	/// once.
	/// </summary>
	[System.NonSerialized]
	public static bool isActive;
	public int playerId;
	private int colId;
	private int rowId;
	private GameData gameData;
	
	public void Start()
	{
		gameData = (GameData)FindObjectOfType(typeof(GameData));
		isActive = true;
	}
	
	public void OnMouseDown()
	{
		if (isActive)
		{
			if (!gameData.IsSelected(playerId))
				gameData.AddPlayer(playerId, GetComponent<SpriteRenderer>().sprite);
			else 
				gameData.RemovePlayer(playerId);
		}
	}
	
	
	
	public void Update()
	{
		if (isActive) 
		{
			if (gameData.IsSelected(playerId))
			{
				if (gameData.IsLastPlayer(playerId))
				{
					gameObject.renderer.material.color = Color.gray;
					gameObject.SendMessage("Init");
				}
				else 
				{			
					gameObject.renderer.material.color = Color.gray;
					gameObject.SendMessage("Stop");
				}
			}
			else 
			{
				gameObject.renderer.material.color = Color.white;
				gameObject.SendMessage("Stop");
			}
		}
			
	}
}
