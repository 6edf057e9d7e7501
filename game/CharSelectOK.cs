/*
 * Confirm button for character selection. Start resets GameData. Update turns material slot 1 to
 * the activate colour once two or more players are picked. A click while active locks all
 * CharSelectors, reorders the players and calls FadeAndLoad.
 */
using UnityEngine;

public class CharSelectOK : MonoBehaviour
{
	private int activeOK;
	public Color deactivate;
	public Color activate;
	
	public void Start()
	{
		renderer.materials[1].color = deactivate;
		GameObject.FindGameObjectsWithTag("GameData")[0].GetComponent<GameData>().Reset();
	}
	
	public void Update()
	{
		var players = GameData.players;
		// The flag check means the colour is rewritten only when the state flips.
		if (activeOK == 0 && players >= 2)
			Activate();
		if (activeOK == 1 && players < 2)
			Deactivate();
	}
	
	public void Activate()
	{
		activeOK = 1;
		renderer.materials[1].color = activate;
	}
	
	public void Deactivate()
	{
		activeOK = 0;
		renderer.materials[1].color = deactivate;
	}
	
	public void OnMouseDown()
	{
		if (activeOK == 0) return;
		CharSelector.isActive = false;
		GameObject.FindGameObjectsWithTag("GameData")[0].GetComponent<GameData>().ReorderPlayers();
		GameObject.Find("FaderLoad").GetComponent<sceneFade>().FadeAndLoad(1f, 4);
	}
}
