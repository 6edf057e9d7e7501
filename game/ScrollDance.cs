using UnityEngine;

/// <summary>
/// Makes the winning piece hop up and down in place until its scene ends.
/// </summary>
public class ScrollDance : MonoBehaviour
{
	public float height = 0.05f;
	public float speed = 8f;
	private bool dancing;
	private float life;
	private Vector3 initPosition;

	public void InitScrollDance()
	{
		dancing = true;
		life = 0;
		initPosition = transform.position;
	}

	public void Update()
	{
		if (!dancing) return;
		life += Time.deltaTime;
		transform.position = initPosition + new Vector3(0, height * Mathf.Abs(Mathf.Sin(life * speed)), 0);
	}
}
