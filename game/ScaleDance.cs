using UnityEngine;

/// <summary>
/// Pulses the object's scale around the scale it had when the dance started.
/// </summary>
public class ScaleDance : MonoBehaviour
{
	public float amount = 0.1f;
	public float speed = 6f;
	private bool dancing;
	private float life;
	private Vector3 initScale;

	/// <summary>
	/// Sent every frame by the selectors, so a dance already running goes on untouched.
	/// </summary>
	public void Init()
	{
		if (dancing) return;
		dancing = true;
		life = 0;
		initScale = transform.localScale;
	}

	public void InitScaleDance()
	{
		Init();
	}

	public void Stop()
	{
		if (!dancing) return;
		dancing = false;
		transform.localScale = initScale;
	}

	public void Update()
	{
		if (!dancing) return;
		life += Time.deltaTime;
		transform.localScale = initScale * (1 + amount * Mathf.Sin(life * speed));
	}
}
