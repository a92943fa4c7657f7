/*
 * On the player's entry into the trigger, unless already killed or jumpscared, runs NormalDeath,
 * plays lavaDieSound on the Lava object's AudioSource and stops the FallingHolder fall.
 */
using UnityEngine;

public class LavaTrigger : MonoBehaviour
{
    public Lava L;
    public PlayerStatus PS;
    public AudioClip lavaDieSound;
    public FallingHolder FH;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player" && !PS.Killed && !PS.IsJumpscared)
        {
            PS.NormalDeath();
            if(L != null)
            {
                AudioSource source = L.GetComponent<AudioSource>();
                if(source != null)
                {
                    source.PlayOneShot(lavaDieSound);
                    // FH is touched only when L and its AudioSource both exist.
                    FH.TestStop();
                    FH.isFalling = false;
                }
            }
        }
    }
}
