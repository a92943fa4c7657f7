/*
 * When the player enters while FallZeroCheck reports OnCloset, both fallDuration and DurateCan on
 * FallingHolder are set to DurationMaxedOut. Further entries are then ignored for one second.
 */
using UnityEngine;
using System.Collections;

public class FallToZero : MonoBehaviour
{
    public FallingHolder FH;
    public FallZeroCheck FZC;

    public bool Working = true;
    public float DurationMaxedOut = 0.35f;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Player" || !FZC.OnCloset || !Working)
        { return; }

        FH.DurateCan = DurationMaxedOut;
        FH.fallDuration = DurationMaxedOut;

        Working = false;

        StartCoroutine(TimerFunction());
    }

    IEnumerator TimerFunction()
    {
        yield return new WaitForSeconds(1f);

        Working = true;
    }
}
