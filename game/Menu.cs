using UnityEngine;

/// <summary>
/// Shows one menu section at a time: Unboxing 0, Options 1, Credits 2, CharSelection 3.
/// </summary>
public class Menu : MonoBehaviour
{
	public GameObject[] sections;

	/// <summary>
	/// Any index with no section, such as -1 for the game, hides them all.
	/// </summary>
	public void SetCurrentSection(int section)
	{
		for (var i = 0; i < sections.Length; i++)
			sections[i].SetActive(i == section);
	}
}
