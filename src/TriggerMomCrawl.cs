using UnityEngine;

public class TriggerMomCrawl : MonoBehaviour
{
	public EnemyController EnemyController; //Script
	void OnTriggerEnter(Collider other) //Something triggered it!
	{
		// Every player entry calls this; there is no one-shot guard here.
		if (other.gameObject.tag == "Player") //FUUUUUCK!
		{
			EnemyController.StartCrawlingMom (); //Nope, you can't run from Granny!
		}
	}
}
