/*
 * Hurt plays the hurt clip at this object, triggers the fan hurt screen effect and clears
 * Interactable. A coroutine sets Interactable back to true five seconds later.
 */
using System.Collections;
using UnityEngine;

public class FanCollider : MonoBehaviour
{
    public bool Interactable;
    public ScreenEffects SE;
    public AudioClip HurtSound;

    public void Hurt()
    {
        AudioSource.PlayClipAtPoint(HurtSound, transform.position);
        SE.FanHurt();

        StartCoroutine(FanHand());
        Interactable = false;
    }

    IEnumerator FanHand()
    {
        yield return new WaitForSeconds(5f);
        Interactable = true;
    }
}
