/*
 * Plays the attic inner door's locked, open and close animations with matching sounds, and renames
 * the object while the door is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AtticDoorManage : MonoBehaviour
{
    public Animation Door;
    public AudioClip Locked;
    public AudioClip UnlockedOpen;
    public AudioClip CloseDoor;
    public bool LockedD = false;

    public void LockedAttempt()
    {
        Door.Play("InnerdoorLocked_1");
        GetComponent<AudioSource>().PlayOneShot(Locked);
    }
    public void OpenDoor()
    {
        Door.Play("InnerdoorOpen_1");

        // The name stays YastkIsChased from opening until the close clip ends, then becomes
        // InnerdoorVind.
        this.name = "YastkIsChased";

        GetComponent<AudioSource>().PlayOneShot(UnlockedOpen);
        StartCoroutine(DoorOpenLockProcess());
    }
    IEnumerator DoorOpenLockProcess()
    {
        // The door closes by itself three seconds after opening, and the next wait uses the close
        // clip's length.
        yield return new WaitForSeconds(3);
        Door.Play("InnerdoorClose_1");
        
        GetComponent<AudioSource>().PlayOneShot(CloseDoor);
        yield return new WaitForSeconds(Door["InnerdoorClose_1"].length);
        this.name = "InnerdoorVind";
    }
}
