/*
 * On start, calls Destroy on any DataMover already present in the scene.
 */
using UnityEngine;

public class DestroyDataMover : MonoBehaviour
{
	public void Start()
	{
		DataMover oldDataMover = (DataMover)FindObjectOfType(typeof(DataMover));
		if (null != oldDataMover)
			oldDataMover.Destroy();
	}
}
