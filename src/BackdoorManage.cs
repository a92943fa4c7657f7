/*
 * Runs the back door's locked, open and close animations and sounds, and marks the open state by
 * renaming the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackdoorManage : MonoBehaviour
{
    public Animation Door;
    public AudioClip Locked;
    public AudioClip UnlockedOpen;
    public AudioClip CloseDoor;
    public bool LockedD = false;
    
    public void LockedAttempt()
    {
        Door.Play("InnerdoorLocked");
        GetComponent<AudioSource>().PlayOneShot(Locked);
    }
    public void OpenDoor()
    {
        Door.Play("InnerdoorOpen");

        // The name stays YastkIsChased until the close clip has finished, then returns to
        // Backdoor.
        this.name = "YastkIsChased";

        GetComponent<AudioSource>().PlayOneShot(UnlockedOpen);
        StartCoroutine(DoorOpenLockProcess());
    }
    IEnumerator DoorOpenLockProcess()
    {
        // Three seconds after opening, the door plays its close animation and sound by itself.
        yield return new WaitForSeconds(3);
        Door.Play("InnerdoorClose");
        GetComponent<AudioSource>().PlayOneShot(CloseDoor);
        yield return new WaitForSeconds(Door["InnerdoorClose"].length);
        this.name = "Backdoor";
    }
}
