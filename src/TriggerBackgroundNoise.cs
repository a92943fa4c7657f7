/*
 * Tells the background sound manager which area the player has just entered by setting exactly one
 * of its three location flags.
 */
using UnityEngine;

public class TriggerBackgroundNoise : MonoBehaviour
{
	public BGManager BGManager;
	public bool Attic; //Attic Trigger
	public bool Outside; //Outside HOuse Trigger
	public bool Inside; //Inside HOuse Trigger

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			// If several flags are set on one trigger, Attic wins over Outside and Outside wins
			// over Inside; with none set, nothing changes.
			if(Attic)
			{
				BGManager.InAttic = true;
				BGManager.InHouse = false;
				BGManager.InOutside = false;
			}
			else if(Outside)
			{
				BGManager.InAttic = false;
				BGManager.InHouse = false;
				BGManager.InOutside = true;
			}
			else if(Inside)
			{
				BGManager.InAttic = false;
				BGManager.InHouse = true;
				BGManager.InOutside = false;
			}
		}
	}
}
