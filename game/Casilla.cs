/*
 * Serializable data for one board cell: texts, a minigame index, a type, a player position and a
 * teleport target.
 */
using UnityEngine;

[System.Serializable]
public class Casilla{
	public int id;
	public string nombre = "default";
	public string text = "text example";
	public string minigameText = "text example";
	public int minigame = -1;
	public int type;
	public Vector3 playerPos = new Vector3(0,0,0);
	public int teleportTo = -1;
}
