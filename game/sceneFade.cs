using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the renderer's colour to cover the screen before a scene load, or to uncover it after one.
/// </summary>
public class sceneFade : MonoBehaviour
{
	private bool loading;

	/// <summary>
	/// Fades from clear to opaque over time, then loads the scene; a call while one runs is ignored.
	/// </summary>
	public void FadeAndLoad(float time, int scene)
	{
		if (loading) return;
		loading = true;
		StartCoroutine(Fade(0f, 1f, time, scene));
	}

	public void FadeIn(float time)
	{
		StartCoroutine(Fade(1f, 0f, time, -1));
	}

	IEnumerator Fade(float from, float to, float time, int scene)
	{
		for (float life = 0; life < time; life += Time.deltaTime)
		{
			SetAlpha(Mathf.Lerp(from, to, life / time));
			yield return null;
		}
		SetAlpha(to);
		if (scene >= 0) Application.LoadLevel(scene);
	}

	void SetAlpha(float alpha)
	{
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}
}
