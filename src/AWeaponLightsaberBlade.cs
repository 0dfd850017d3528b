/*
 * Each frame sets the y scale randomly between instability and 1.
 */
using UnityEngine;
public class AWeaponLightsaberBlade : MonoBehaviour
{
	public float instability = 0.85f;
	void Update ()
	{
		transform.localScale = new Vector3 (
			transform.localScale.x,
			Random.Range (instability, 1f),
			transform.localScale.z
		);
	}
}
