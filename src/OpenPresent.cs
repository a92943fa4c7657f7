/*
 * RandomGift plays a sound, spawns the Bum effect, then picks one of six outcomes at the present's
 * position.
 */
using UnityEngine;

public class OpenPresent : MonoBehaviour
{
	public GameObject Ammo;
	public GameObject Dart;
	public GameObject BearTrap;
	public GameObject BearTrapNM;
	public GameObject Explosion;
	public GameObject GranpaRag;
	public AudioClip Sound;
	public GameObject Bum;

	public void RandomGift()
	{
		AudioSource.PlayClipAtPoint(Sound, base.transform.position);
		Object.Instantiate(Bum, base.transform.position, base.transform.rotation);
		// Range 0 to 5: ammo comes out in two of the six cases, either seven at once in case 3 or
		// one in case 5.
		int num = Random.Range(0, 6);
		switch (num)
		{
		case 0:
			Spawn(GranpaRag);
			break;
		case 1:
			Spawn(Dart);
			break;
		case 2:
			Spawn(Explosion);
			break;
		case 3:
			for (int i = 0; i < 7; i++)
			{
				Spawn(Ammo);
			}
			break;
		case 4:
			// With Textures set to 1 the NM bear trap variant is spawned.
			Spawn((PlayerPrefs.GetInt("Textures") == 1) ? BearTrapNM : BearTrap);
			break;
		case 5:
			Spawn(Ammo);
			break;
		}
		Object.Destroy(base.gameObject);
	}

	private void Spawn(GameObject prefab)
	{
		Object.Instantiate(prefab, base.transform.position, base.transform.rotation);
	}
}
