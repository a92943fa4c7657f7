using UnityEngine;

public class TriggerBackgroundNoise : MonoBehaviour
{
	public BGManager BGManager; //BG Manager
	public bool Attic; //Attic Trigger
	public bool Outside; //Outside HOuse Trigger
	public bool Inside; //Inside HOuse Trigger

	/// <summary>
	/// The flags are exclusive. Each entry sets exactly one area true, and if several flags are
	/// ticked, Attic wins, then Outside.
	/// </summary>
	void OnTriggerEnter(Collider other) //Trigger Entered!
	{
		if(other.gameObject.tag == "Player") //Player?
		{
			if(Attic) //Entered ATTIC!
			{
				BGManager.InAttic = true; //BG Changed
				BGManager.InHouse = false;
				BGManager.InOutside = false;
			}
			else if(Outside) //Entered OUTSIDE!
			{
				BGManager.InAttic = false; //BG Changed
				BGManager.InHouse = false;
				BGManager.InOutside = true;
			}
			else if(Inside) //Entered INSIDE!
			{
				BGManager.InAttic = false; //BG Changed
				BGManager.InHouse = true;
				BGManager.InOutside = false;
			}
		}
	}
}
