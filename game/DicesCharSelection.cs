/*
 * Shows this renderer only while more than eight players are selected.
 */
using UnityEngine;

public class DicesCharSelection : MonoBehaviour
{
	public void Update()
	{
		this.gameObject.renderer.enabled = GameData.players > 8;
	}
}
