/*
 * Keeps the character selection in static fields that outlive scene loads. playerIds has
 * maxPlayers (16) slots, -1 means free, slots fill from the front, and players counts the filled
 * slots. Additions take the first free slot and show the sprite on the matching noChar_ object;
 * removals accept only the id in the last filled slot, so the selection acts as a stack.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
	public GameObject botonJugar;
	private int maxPlayers;
	[System.NonSerialized]
	public static int players;
	[System.NonSerialized]
	public static int[] playerIds;
	public Sprite noCharSprite;
	
	public GameData()
	{
		maxPlayers = 16;
	}
	
	public void Start()
	{
		// Keeps an existing selection and resets only when no array exists yet.
		if (playerIds == null) Reset();
	}
	
	public void Reset()
	{
		playerIds = new int[maxPlayers];
		players = 0;
		for (var i = 0; i < maxPlayers; i++)
			playerIds[i] = -1;
	}
	
	public bool AddPlayer(int playerId, Sprite spr)
	{
		for (var i = 0; i < maxPlayers; i++)
		{
			if (playerIds[i] == -1)
			{
				playerIds[i] = playerId;
				GameObject.Find("noChar_" + (i + 1)).GetComponent<SpriteRenderer>().sprite = spr;
				players++;
				// botonJugar gets Init at two players and Stop on dropping to one or fewer.
				if (players > 1) botonJugar.SendMessage("Init");
				return true;
			}
		}
		return false;
	}
	
	public bool RemovePlayer(int playerId)
	{		
		for (var i = 0; i < maxPlayers; i++)
		{			
			// For example, with ids [3,7] and players 2, removing 3 fails because 3 sits in the
			// first slot, not the last.
			if (playerIds[i] == playerId && (i + 1) == players)				
			{
				playerIds[i] = -1;
				players--;
				if (players <= 1) botonJugar.SendMessage("Stop");
				if (noCharSprite) GameObject.Find("noChar_" + (i + 1)).GetComponent<SpriteRenderer>().sprite = noCharSprite;
				return true;
			}
		}
		return false;
	}
	
	public bool IsLastPlayer(int playerId)
	{
		for (var i = 0; i < maxPlayers; i++)
		{			
			if (playerIds[i] == playerId && (i+1) == players)				
				return true;
		}
		return false;
	}
	
	public bool IsSelected(int playerId)
	{
		for (var i = 0; i < maxPlayers; i++)
		{
			if (playerIds[i] == playerId) return true;
		}
		return false;
	}
	
	public int GetLastPlayerId()
	{
		int pId = -1;
		for (var i = maxPlayers-1; i >= 0; i--)
		{
			if (playerIds[i] != -1)
			{
				pId = playerIds[i];
				break;
			}
		}
		return pId;
	}
	
	public void RemoveLastPlayer()
	{
		RemovePlayer(GetLastPlayerId());
	}
	
	public void ReorderPlayers()
	{
		var ids = new int[maxPlayers];
		for (var i = 0; i < maxPlayers; i++) ids[i] = -1;
		// Random.Range with ints excludes the maximum. For example, players 3 and random 1 yields
		// [p1, p2, p0], which keeps the cyclic order.
		var random = Random.Range(0,players);
		var j = random;
		for (var i = 0; i < maxPlayers; i++)
		{
			ids[i] = playerIds[j];
			j++;
			if (j >= players) j = 0;
			// Stops once j wraps back to the start, after exactly players copies; the unfilled
			// tail of ids stays free (-1).
			if (j == random)
			{
				playerIds = ids;
				break;
			}
		}
	}
}
