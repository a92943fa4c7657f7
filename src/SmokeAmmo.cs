/*
 * One second after spawning, turns off looping on the smoke once the body drops below 0.1 units
 * per second. The effect then ends after its current cycle.
 */
using System.Collections;
using UnityEngine;

public class SmokeAmmo : MonoBehaviour
{
    public Rigidbody rigid;
    public ParticleSystem e;
    public bool canGoOff;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        canGoOff = true;
    }

    private void Update()
    {
        if(canGoOff == true)
        {
            if(rigid.linearVelocity.magnitude < 0.1f && e.isStopped == false)
            {
                var Main = e.main;
                Main.loop = false;
            }
        }
    }
}
