using UnityEngine;

/// <summary>
/// Shows the weather of the current stage (0..3) and hides the others.
/// </summary>
public class Weather : MonoBehaviour
{
	public GameObject[] weathers;

	public void SetCurrentWeather(int weather)
	{
		for (var i = 0; i < weathers.Length; i++)
			weathers[i].SetActive(i == weather);
	}
}
