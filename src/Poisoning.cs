/*
 * Kills or damages whatever enters this trigger. The player dies unless falling or landing, and
 * Granny, Grandpa and the spider mom are hurt only while the player has not been caught in it.
 */
using UnityEngine;

public class Poisoning : MonoBehaviour
{
    public bool PlayerCaughtInIt;

	void OnTriggerEnter(Collider other)
	{
        string tag = other.gameObject.tag;
        if (tag == "Player")
		{
            // PlayerStatus and EnemyController are found by object name on each entry.
            // PlayerCaughtInIt is set even when a fall spared the player, and that blocks all
            // later enemy hits.
            PlayerStatus ps = GameObject.Find("PlayerManage").GetComponent<PlayerStatus>();
            FallingHolder falling = ps.Player.GetComponent<FallingHolder>();
            if (!falling.isFalling && !falling.isLanding) ps.NormalDeath();
			PlayerCaughtInIt = true;
		}
        else if (tag == "spiderMom" && !PlayerCaughtInIt)
		{
            AI_MomSpider spider = other.gameObject.GetComponent<AI_MomSpider>();
            if (!spider.IsHit) spider.HitMom();
		}
        else
		{
            // The attic spider is matched by object name and dies regardless of PlayerCaughtInIt.
            string otherName = other.GetComponent<Collider>().name;
            if (otherName == "SpiderAtticParent") other.gameObject.GetComponent<AtticSpider>().Dies();
            else if (tag == "granny" && !PlayerCaughtInIt)
			{
                EnemyController ec = GameObject.Find("EnemyController").GetComponent<EnemyController>();
                if (!ec.GrannyKilled && !other.gameObject.GetComponent<AI_Granny>().CaughtPlayer) ec.GrannyDeath(true);
			}
            else if (tag == "granpa" || otherName == "GranpaParent")
			{
                if (!PlayerCaughtInIt)
				{
                    EnemyController ec = GameObject.Find("EnemyController").GetComponent<EnemyController>();
                    if (!ec.GrandpaKilled && !other.gameObject.GetComponent<AI_Grandpa>().CaughtPlayer) ec.GrandpaDeath(true);
				}
			}
		}
        // This check runs after the chain for every entry, so a Santa-tagged collider also goes
        // through the branches above first.
        if (other.gameObject.tag != "Santa") return;
        GameObject santaObject = GameObject.Find("LittleSanta");
        LittleFucker santa = santaObject ? santaObject.GetComponent<LittleFucker>() : null;
        if (santa != null && !santa.Hurt) santa.KnockedOut();
	}
}
