/*
 * Handles a thrown dart. During its first 4 seconds, a trigger hit on Granny or Grandpa makes that
 * enemy react and sticks the dart to them for 1.5 seconds. Hits on the crow nest or the Santa
 * object call those objects' own reactions instead. Solid collisions make the dart bounce once off
 * a shelf, act on two named objects, and spawn an electric bomb once when the dart is charged.
 * DidTheJob blocks enemy hits after the first one or after the timer runs out.
 */
using UnityEngine;
using System.Collections;

public class Dart : MonoBehaviour 
{
    public bool DidTheJob;
    bool DidBounce;
    public float BounceForce = 3f;
    public UnityEngine.Animations.ParentConstraint PC;
    public GameObject EC, SyringeEffect;
    public Transform SyringeEffectSpawn;
    public bool EnergyFilled;
    public GameObject ElectricBomb;

    void Start()
	{
        EC = GameObject.Find("EnemyController");
        // After 4 seconds DidTheJob is set, so a dart left lying around no longer hits enemies or
        // bounces.
        StartCoroutine(TimerStop());
    }
 
    void OnTriggerEnter(Collider other)
	{
        if (DidTheJob) return;
        EnemyController EnemyC = EC.GetComponent<EnemyController>();
        string tag = other.gameObject.tag;
        if (tag == "granny")
        {
            AI_Granny Granny = EnemyC.Granny.GetComponent<AI_Granny>();
            // The dart counts only against an enemy that hasn't caught the player, isn't dying and
            // hasn't been killed.
            if (!Granny.CaughtPlayer && !Granny.IsDying && !EnemyC.GrannyKilled)
            {
                DidTheJob = true;
                Granny.ShootDart();
                Stick(other);
            }
        }
        if (tag == "granpa")
        {
            AI_Grandpa Grandpa = EnemyC.Grandpa.GetComponent<AI_Grandpa>();
            if (!Grandpa.CaughtPlayer && !Grandpa.IsDying && !EnemyC.GrandpaKilled)
            {
                DidTheJob = true;
                Grandpa.ShootDart();
                Stick(other);
            }
        }
        // Crow and Santa hits don't set DidTheJob, so the same dart can still hit an enemy
        // afterwards.
        if (other.gameObject.name == "CrowNest")
        {
            CrowManage CM = other.GetComponentInParent<CrowManage>();
            if (!CM.HurtTemp) CM.HurtBird();
        }
        if (tag == "Santa")
        {
            LittleFucker SC = GameObject.Find("LittleSanta").GetComponent<LittleFucker>();
            if (!SC.Hurt) SC.KnockedOut();
        }
    }
    void Stick(Collider target)
    {
        GetComponent<Rigidbody>().isKinematic = true;
        // Passing true keeps the world position, so the dart stays where it struck and moves with
        // the enemy.
        transform.SetParent(target.transform, true);
        StartCoroutine(TimerGo());
	}
    void OnCollisionEnter(Collision other)
    {
        string n = other.gameObject.name;
        if (n == "WallBumpShelf" && !DidBounce && !DidTheJob)
        {
            DidBounce = true;
            // The direction is mostly forward; once normalised it is multiplied by BounceForce, so
            // the default 3 adds a velocity of 3 units per second whatever the mass.
            Vector3 dir = (-transform.right * 0.4f + transform.forward * BounceForce + transform.up * 0.3f).normalized;
            GetComponent<Rigidbody>().AddForce(dir * BounceForce, ForceMode.VelocityChange);
        }
        if (n == "RemoteControlRat")
            other.gameObject.GetComponent<RemoteRat>().Impact();
        if (n == "SpiderWall")
            other.gameObject.GetComponent<SpiderWall>().DeathInitiates();
        // Fires on the first collision of any kind while the dart is charged, then clears the
        // charge so the bomb spawns only once.
        if (!EnergyFilled) return;
        Instantiate(ElectricBomb, transform.position, transform.rotation);
        EnergyFilled = false;
    }
    IEnumerator TimerStop()
	{
		yield return new WaitForSeconds(4.0f);
		DidTheJob = true;
	}
	IEnumerator TimerGo()
	{
        yield return new WaitForSeconds(1.5f);
        // Unparents the dart and turns physics back on, so it falls off the enemy.
        transform.parent = null;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb) rb.isKinematic = false;
    }


	public void InitiateDrop()
    {
        // The same release as TimerGo, but immediate.
        transform.parent = null;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb) rb.isKinematic = false;
    }
}
