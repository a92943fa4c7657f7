/*
 * While the player stays inside this trigger, keeps asking the attic spider to become angry unless
 * it is eating, the meat is moving or StopAggro is set.
 */
using UnityEngine;
public class SpiderAggro : MonoBehaviour
{
    public AtticSpider AtticSpider;
    public bool StopAggro;
    void OnTriggerStay(Collider other)
    {
        // OnTriggerStay fires on every physics step while the player is inside, so GetMad can be
        // called many times in a row.
        if (other.gameObject.tag == "Player" && !this.AtticSpider.isEating && !this.AtticSpider.MeatGoes && !StopAggro)
        {
            this.AtticSpider.GetMad();
        }
    }
}
