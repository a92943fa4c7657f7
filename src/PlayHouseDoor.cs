/*
 * Plays a locked-door animation and sound, then blocks further open attempts for 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class PlayHouseDoor : MonoBehaviour
{
    public bool OpenedHouse;
    public bool AttemptOpen;
    public Animation DoorAnim;
    public AudioClip LekhusLocked;

    /// <summary>
    /// Open attempts are allowed by default.
    /// </summary>
    public PlayHouseDoor() {
        AttemptOpen = true;
    }

	public void AttemptLock(){
		AttemptOpen = false;
		GetComponent<Animation>().Play("InnerdoorLocked_2");
		GetComponent<AudioSource>().PlayOneShot(LekhusLocked);
		StartCoroutine(LockedAnim());
	}

	/// <summary>
	/// AttemptOpen becomes true again 0.5 s after AttemptLock starts this coroutine.
	/// </summary>
	public IEnumerator LockedAnim(){
		yield return new WaitForSeconds(0.5f);
		AttemptOpen = true;
	}
}
