/*
 * Spins the vent and turns on its sound when the player enters or HitI is called, then removes
 * this trigger.
 */
using UnityEngine;

public class VentTriggerPush : MonoBehaviour
{
    public Animation Vent;
    public GameObject SoundVent;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
			HitI();
        }
    }

	public void HitI()
	{
		Vent.Play("VentSnurra");
		SoundVent.SetActive(true);
		// Destroying the trigger object makes the push happen only once.
		Destroy(gameObject);
	}
}
