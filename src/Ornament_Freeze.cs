/*
 * When it hits a surface accepted by OrnamentHits.IsBreakSurface, spawns the freeze effect and a
 * broken ornament, then removes itself.
 */
using UnityEngine;

public class Ornament_Freeze : MonoBehaviour
{
	public GameObject FreezePower;

	public GameObject BrokenOrnament;

	private void OnCollisionEnter(Collision other)
	{
		if (OrnamentHits.IsBreakSurface(other.gameObject))
		{
			// Uses the FreezePower prefab's own rotation instead of the ornament's, which the
			// broken piece uses.
			Object.Instantiate(FreezePower, base.transform.position, FreezePower.transform.rotation);
			Object.Instantiate(BrokenOrnament, base.transform.position, base.transform.rotation);
			Object.Destroy(base.gameObject);
		}
	}
}
