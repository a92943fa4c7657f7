/*
 * Applies a one-time blast when the object starts. Every collider within RadiusImpact of its
 * position is checked by tag or name, and matching enemies, creatures, the player and props get
 * their death, knockout or state-change call. Any Rigidbody is then pushed outward. The lookups by
 * name happen at start, and the player status object is found again every frame.
 */
using UnityEngine;

public class GasExplosion : MonoBehaviour {
	public float RadiusImpact = 20f; //Impact size. (Like Minecraft TNT radius)
	public float PushImpact = 15f; //Push force given to bodies in range.
	public bool CanKillPlayer = true; //Can you die from this?
	public GameObject PlayerStatus; //Player's status (dying etc.)
	/// <summary>
	/// Found by name at start and used to reach the crow manager when a crow nest or crow eating
	/// collider is hit.
	/// </summary>
	public GameObject CM;

	void Start () {
		CM = GameObject.Find("CrowParent");
		PlayerStatus = GameObject.Find("PlayerManage");

		GameObject enemyControllerObject = GameObject.Find("EnemyController");

		// OverlapSphere returns colliders, so an object with several colliders in range is
		// processed once per collider.
		Collider[] colliders = Physics.OverlapSphere(transform.position, RadiusImpact);
		foreach (Collider nearbyObject in colliders)
		{
			string objectTag = nearbyObject.tag;
			GameObject hitObject = nearbyObject.gameObject;

			if (objectTag == "spiderMom") {
				AI_MomSpider mom = nearbyObject.GetComponent<AI_MomSpider>();
				if (mom != null) {
					Debug.Log("Mom pls works yastk");
					mom.HitMom();
				}
			}


			// The controller lookup is repeated for each collider. When it is null, a collider
			// tagged for Granny, Grandpa or Mom is skipped.
			EnemyController EC = enemyControllerObject ? enemyControllerObject.GetComponent<EnemyController>() : null;
			if (objectTag == "granny")
			{
				// A continue ends this collider's pass, so the later checks and the push force are
				// skipped for it.
				if (!EC){ continue; }
				AI_Granny AIG = EC.Granny ? EC.Granny.GetComponent<AI_Granny>() : null;
				if (!EC.GrannyKilled)
				{
					if (!AIG){ continue; }
					// A Granny that has already caught the player is not killed.
					if (!AIG.CaughtPlayer)
					{
						EC.GrannyDeathS();
					}
				}
			}
			if (objectTag == "granpa")
			{
				if (!EC){ continue; }
				AI_Grandpa AIGr = EC.Grandpa ? EC.Grandpa.GetComponent<AI_Grandpa>() : null;
				if (!EC.GrandpaKilled)
				{
					if (!AIGr){ continue; }
					if (!AIGr.CaughtPlayer)
					{
						EC.GrandpaDeathS();
					}
				}
			}
			Collider objectCollider = nearbyObject.GetComponent<Collider>();
			if (!objectCollider){ continue; }
			

			if (objectCollider.name == "SpiderAtticParent")
			{
				AtticSpider spider = objectCollider.GetComponent<AtticSpider>();
				if (!spider){ continue; }
				spider.Dies();
			}
			if (objectCollider.name == "CrowNest" || objectCollider.name == "CrowEat")
			{
				CrowManage ParentCrow = CM.GetComponent<CrowManage>();
				if (!ParentCrow){ continue; }
				ParentCrow.KillAssBird();
			}
			if (objectTag == "Santa")
			{
				LittleFucker LSanta = GameObject.Find("LittleSanta").GetComponent<LittleFucker>();
				if (!LSanta){ continue; }
				if (!LSanta.Hurt) //Not previously hurt
				{
					LSanta.KnockedOut();
				}
			} 
			
			
			
			// Read before the special cases so the push at the end can use it. Any continue above
			// skips that push.
			Rigidbody PhysicsObj = nearbyObject.GetComponent<Rigidbody>();
			
			if (CanKillPlayer && objectTag == "Player")
			{
				PlayerStatus PS = this.PlayerStatus.GetComponent<PlayerStatus>();
				if (!PS){ continue; }
				PS.NormalDeath();
			}
			// Grandpa on the sofa gets a separate death call, with the same killed and caught
			// checks as the granpa tag.
			if (objectTag == "granpasoffa")
			{
				if (!EC){ continue; }
				AI_Grandpa AIGr = EC.Grandpa ? EC.Grandpa.GetComponent<AI_Grandpa>() : null;
				if (!EC.GrandpaKilled)
				{
					if (!AIGr){ continue; }
					if (!AIGr.CaughtPlayer)
					{
						EC.GrandpaDeathSBed();
					}
				}
			}
			if (objectTag == "mom")
			{
				if (!EC){ continue; }
				if (!EC.MomKilled)
				{
					EC.MomShoot();
				}
			}
			// A knocked plank stops being kinematic, becomes a Plank item with an outline, and is
			// renamed so this name check no longer matches it.
			if (hitObject.name == "PlankAttic" || hitObject.name == "PlankaOH")
			{
				Rigidbody RigPlank = objectCollider.GetComponent<Rigidbody>();
				if (!RigPlank){ continue; }
				RigPlank.isKinematic = false; //Let the plank fall.
				hitObject.AddComponent<ItemSeedData>(); //Make the plank a pickable item.
				// Reads back the component just added to the same object.
				ItemSeedData plankItem = nearbyObject.GetComponent<ItemSeedData>();
				if (!plankItem){ continue; }
				plankItem.itemName = "Plank";
				hitObject.name = "PlankaKnocked";
				hitObject.AddComponent<OutlineCheck>(); //Inject with outline (new highlight)
			}
			if (hitObject.name == "Screwdriver")
			{
				hitObject.layer = LayerMask.NameToLayer("Item");
			}
			if (hitObject.name == "SpiderWall")
			{
				SpiderWall spiderWall = hitObject.GetComponentInParent<SpiderWall>();
				if (!spiderWall){ continue; }
				spiderWall.DeathInitiates();
			}
			// Any collider with a ScrewDart is knocked, whatever its tag.
			ScrewDart dart = nearbyObject.GetComponent<ScrewDart>();
			if (dart)
			{
				dart.processKnocked();
			}
			
			


			if (PhysicsObj != null)
			{
				// Force weakens with distance: with PushImpact 15 and radius 20, a body 10 units
				// away gets about half the impulse. The upward modifier of 1 adds lift.
				PhysicsObj.AddExplosionForce(PushImpact, transform.position, RadiusImpact, 1.0F, ForceMode.Impulse);
			}
		}
	}

	void Update () {
        PlayerStatus = GameObject.Find ("PlayerManage"); //Due to loading of the player
	}
}
