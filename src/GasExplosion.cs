using UnityEngine;

public class GasExplosion : MonoBehaviour { //(Name it: GasExplosion)
	public float RadiusImpact = 20f; //Impact size. (Like Minecraft TNT radius)
	public float PushImpact = 15f; //Push the item physically?
	public bool CanKillPlayer = true; //Can you die from this?
	public GameObject PlayerStatus; //Player's status (dying etc.)
	public GameObject CM;

	/// <summary>
	/// The blast runs once, when the object is created; it is not repeated in later frames.
	/// </summary>
	void Start () {
		CM = GameObject.Find("CrowParent"); //Abstract from variable
		PlayerStatus = GameObject.Find("PlayerManage"); //Abstract from variable

		GameObject EnemyController = GameObject.Find("EnemyController"); //Referencing the script now (so the object...)

		//Start calculation.
		Collider[] colliders = Physics.OverlapSphere(transform.position, RadiusImpact); //Main Unity Code.
		foreach (Collider nearbyObject in colliders) //Main Unity Code.
		{
			string GetTag = nearbyObject.tag; //The object's tag
			GameObject AfterCheckNoTag = nearbyObject.gameObject; //The object itself.

			if (GetTag == "spiderMom") { //Check (tag)
				AI_MomSpider GetScriptMS = nearbyObject.GetComponent<AI_MomSpider>();
				if (GetScriptMS != null) { //Attempt to access scripts safe (null check)
					Debug.Log("Mom pls works yastk");
					GetScriptMS.HitMom();
				}
			}


			// The controller lookup is repeated for each collider. When it is null, a collider
			// tagged for Granny, Grandpa or Mom is skipped.
			global::EnemyController EC = EnemyController ? EnemyController.GetComponent<global::EnemyController>() : null;
			if (GetTag == "granny")
			{
				//Attempt to safe access 'Script to AI_Granny'
				if (!EC){ continue; } //Not plugged in? Skip it, else check and do execution, if possible.
				AI_Granny AIG = EC.Granny ? EC.Granny.GetComponent<AI_Granny>() : null;
				if (!EC.GrannyKilled) //Boolean Rule
				{
					if (!AIG){ continue; } //Not plugged in? Skip it, else check and do execution, if possible.
					if (!AIG.CaughtPlayer) //Boolean Rule
					{
						EC.GrannyDeathS();
					}
				}
			}
			if (GetTag == "granpa") //Grandpa? (Copy-paste from granny but using different script.)
			{
				//Attempt to safe access 'Script to AI_Grandpa'
				if (!EC){ continue; } //Not plugged in? Skip it, else check and do execution, if possible.
				AI_Grandpa AIGr = EC.Grandpa ? EC.Grandpa.GetComponent<AI_Grandpa>() : null;
				if (!EC.GrandpaKilled) //Boolean Rule
				{
					if (!AIGr){ continue; } //Not plugged in? Skip it, else check and do execution, if possible.
					if (!AIGr.CaughtPlayer) //Boolean Rule
					{
						EC.GrandpaDeathS();
					}
				}
			}
			Collider unityColliderCheck = nearbyObject.GetComponent<Collider>(); //Find Collider in Nearby Object (safe mode)
			if (!unityColliderCheck){ continue; } //Skip if unavailable.
			

			//Attempt hit those.
			if (unityColliderCheck.name == "SpiderAtticParent") //Check (name)
			{
				AtticSpider AParent = unityColliderCheck.GetComponent<AtticSpider>(); //Are you a spider crashed?
				if (!AParent){ continue; } //Skip if unavailable.
				AParent.Dies(); //Pull from your script - make them die.
			}
			if (unityColliderCheck.name == "CrowNest" || unityColliderCheck.name == "CrowEat") //Check (name)
			{
				CrowManage ParentCrow = CM.GetComponent<CrowManage>(); //Force hit crows (Safe access)
				if (!ParentCrow){ continue; } //Skip if unavailable.
				ParentCrow.KillAssBird(); //Hitted, kill crows.
			}
			// Any collider tagged Santa acts on the object named LittleSanta, not on the
			// collider's own object.
			if (GetTag == "Santa") //Check (tag)
			{
				LittleFucker LSanta = GameObject.Find("LittleSanta").GetComponent<LittleFucker>();  //Force hit runaway Santa GameObject
				if (!LSanta){ continue; } //Skip if unavailable.
				if (!LSanta.Hurt) //Not previously hurt
				{
					LSanta.KnockedOut(); //Hit bool true
				}
			} 
			
			
			
			//Physical things used further below (Unity Code Rules)
			Rigidbody PhysicsObj = nearbyObject.GetComponent<Rigidbody>();
			
			//Check for death stuffs.
			if (CanKillPlayer && GetTag == "Player") //Check (tag)
			{ //Check for existing status first.
				PlayerStatus PS = this.PlayerStatus.GetComponent<PlayerStatus>();
				if (!PS){ continue; } //Not plugged in? Skip it, else check and do execution, if possible.
				PS.NormalDeath(); //Die from normal death.
			}
			if (GetTag == "granpasoffa") //Grandpa slumber? (Copy-paste from granny but using different script + objects.)
			{
				//Attempt to safe access 'Script to AI_Grandpa'
				if (!EC){ continue; } //Not plugged in? Skip it, else check and do execution, if possible.
				AI_Grandpa AIGr = EC.Grandpa ? EC.Grandpa.GetComponent<AI_Grandpa>() : null;
				if (!EC.GrandpaKilled) //Boolean Rule
				{
					if (!AIGr){ continue; } //Not plugged in? Skip it, else check and do execution, if possible.
					if (!AIGr.CaughtPlayer) //Boolean Rule
					{
						EC.GrandpaDeathSBed();
					}
				}
			}
			if (GetTag == "mom") //Mom?
			{
				if (!EC){ continue; } //Not plugged in? Skip it, else check and do execution, if possible.
				if (!EC.MomKilled) //Boolean Rule
				{
					EC.MomShoot();
				}
			}
			if (AfterCheckNoTag.name == "PlankAttic" || AfterCheckNoTag.name == "PlankaOH") //Check (name)
			{
				Rigidbody RigPlank = unityColliderCheck.GetComponent<Rigidbody>(); //Unity Import 'Rigidbody'
				if (!RigPlank){ continue; } //Skip if unavailable.
				// The plank is made non-kinematic before the force is applied below; a kinematic
				// body would not be pushed.
				RigPlank.isKinematic = false; //Let the plank fall.
				AfterCheckNoTag.AddComponent<ItemSeedData>(); //Make the plank a pickable item.
				ItemSeedData IAggro = nearbyObject.GetComponent<ItemSeedData>();
				if (!IAggro){ continue; } //Skip if unavailable.
				IAggro.itemName = "Plank"; //[Remark: Select 'Plank']
				// After the rename, the name check above no longer matches, so a later blast will
				// not add components a second time.
				AfterCheckNoTag.name = "PlankaKnocked"; //Rename so it would 100% count as inserted.
				AfterCheckNoTag.AddComponent<OutlineCheck>(); //Inject with outline (new highlight)
			}
			if (AfterCheckNoTag.name == "Screwdriver") //Check (name)
			{
				AfterCheckNoTag.layer = LayerMask.NameToLayer("Item");
			}
			if (AfterCheckNoTag.name == "SpiderWall") //Check (name)
			{
				SpiderWall MainPanic = AfterCheckNoTag.GetComponentInParent<SpiderWall>();
				if (!MainPanic){ continue; }
				MainPanic.DeathInitiates();
			}
			ScrewDart SD = nearbyObject.GetComponent<ScrewDart>();
			if (SD)
			{
				nearbyObject.GetComponent<ScrewDart>().processKnocked();
			}
			
			


			if (PhysicsObj != null) //Main rule: Anything phsyics not null - this happens to all targets that are being detected.
			{
				// The push fades with distance from the blast centre and is zero at RadiusImpact.
				// An upward modifier of 1 lifts bodies as they are thrown.
				PhysicsObj.AddExplosionForce(PushImpact, transform.position, RadiusImpact, 1.0F, ForceMode.Impulse); //In the rules of "Rigidbody": Add pushing effects
			}
		}
	}

	void Update () {
        // PlayerManage is looked up again every frame, so a player object loaded after Start is
        // still found.
        PlayerStatus = GameObject.Find ("PlayerManage"); //Due to loading of the player
	}
}
