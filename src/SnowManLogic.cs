/*
 * Tracks whether the player is inside this trigger and, while so, turns the snowman head toward
 * them. Entering plays the stare sound. Each later stay frame, and the exit, restart a 0.7-second
 * timer that clears WithinArea, so the flag drops 0.7 s after the last contact.
 */
using System.Collections;
using UnityEngine;

public class SnowManLogic : MonoBehaviour
{
    public bool WithinArea;
    public AudioSource StareSound;
    public Transform SnowManHead;
    public Transform Player;
    public float RotateSpeed = 10f;
    public Coroutine DC;

    private void Update()
    {
        if(!WithinArea) { return; }

        Vector3 Dir = Player.position - SnowManHead.position;
        Dir.y = 0f;

        // A player almost straight above the head gives a near-zero flat direction, so the turn is
        // skipped.
        if(Dir.sqrMagnitude <= 0.001f) { return; }

        Vector3 TargetAngles = Quaternion.LookRotation(Dir, Vector3.up).eulerAngles;
        // The head keeps its current x tilt and takes yaw and roll from the flat look rotation.
        Quaternion Target = Quaternion.Euler(SnowManHead.rotation.eulerAngles.x, TargetAngles.y, TargetAngles.z);
        SnowManHead.rotation = Quaternion.Slerp(SnowManHead.rotation, Target, Time.deltaTime * RotateSpeed);
    }

    private void RestartTimer()
    {
        // Stopping the previous countdown keeps only one running; DC is cleared when the countdown
        // finishes.
        if(DC != null) { StopCoroutine(DC); }
        DC = StartCoroutine(DeactivateSnowManStare());
    }

    private void OnTriggerStay(Collider other)
    {
        if(!other.gameObject.CompareTag("Player")) { return; }

        if(!WithinArea)
        {
            WithinArea = true; StareSound.Play();
        }
        else { RestartTimer(); }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.CompareTag("Player") && WithinArea) { RestartTimer(); }
    }

    private IEnumerator DeactivateSnowManStare()
    {
        yield return new WaitForSeconds(0.7f);
        WithinArea = false; DC = null;
    }
}
