/*
 * Drives an elevator through two animations, one for the ride and one for the doors, with door
 * state kept in ClosedLift and position in IsUp. OpenElevator and CloseElevator set ClosedLift at
 * once. A ride plays its clip and the hiss sound, and sets IsUp only after the clip's length has
 * passed, so IsUp reports the old floor during the ride.
 */
using System.Collections;
using UnityEngine;

public class Elevator: MonoBehaviour
{
    public Animation ElevatorAnim, ElevatorDoor;
    public AudioSource Audio;
    public AudioSource HissSound;
    public AudioClip DoorsOpen, DoorsClose;
    public bool ClosedLift,IsUp, CanLift;
    public bool HalloweenThemed;
    public AudioClip[] HalloweenThemesElevator;

    public void AttemptUseElevator()
    {
        // A ride needs the doors fully closed and no ride under way.
        if (ElevatorDoor.isPlaying || ElevatorAnim.isPlaying || !ClosedLift) return;
        StartCoroutine(IsUp ? ElevatorDown() : ElevatorUp());
    }
    /// <summary>
    /// Starts a downward ride without any of the checks AttemptUseElevator makes.
    /// </summary>
    public void DownNow() => StartCoroutine(ElevatorDown());
    IEnumerator Ride(string clip, bool up)
    {
        ElevatorAnim.Play(clip);
        if (HalloweenThemed)
            HissSound.clip = HalloweenThemesElevator[Random.Range(0, HalloweenThemesElevator.Length)];
        HissSound.Play();
        yield return new WaitForSeconds(ElevatorAnim[clip].length);
        IsUp = up;
    }
    IEnumerator ElevatorUp() => Ride("HissUpp", true);
    IEnumerator ElevatorDown() => Ride("HissNer", false);
    public void OpenElevator() { ElevatorDoor.Play("ElevatorDoorsOpen"); Audio.PlayOneShot(DoorsOpen); ClosedLift = false; }
    public void CloseElevator() { ElevatorDoor.Play("ElevatorDoorsClose"); Audio.PlayOneShot(DoorsClose); ClosedLift = true; }
}
