/*
 * Starts a three-second fuse the first time it hits a surface that OrnamentHits.IsBreakSurface
 * accepts, then spawns Explosion and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class Ornament_Bomb : MonoBehaviour
{
	public GameObject Explosion;

	public AudioClip TimerBombAnnounce;

	public bool Started;

	private void OnCollisionEnter(Collision other)
	{
		if (OrnamentHits.IsBreakSurface(other.gameObject) && !Started)
		{
			// Set before the coroutine starts, so later hits during the fuse cannot start a second
			// timer.
			Started = true;
			AudioSource.PlayClipAtPoint(TimerBombAnnounce, base.transform.position);
			StartCoroutine(TimerTick());
		}
	}

	private IEnumerator TimerTick()
	{
		yield return new WaitForSeconds(3f);
		Object.Instantiate(Explosion, base.transform.position, base.transform.rotation);
		Object.Destroy(base.gameObject);
	}
}
