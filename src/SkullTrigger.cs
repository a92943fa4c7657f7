/*
 * Applies the barf screen once while the player stays in this trigger during a barf. Disabling its
 * own BoxCollider stops repeats.
 */
using UnityEngine;

public class SkullTrigger : MonoBehaviour
{
    public SkeletonBarf sb;

    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player" && sb.barfing)
        {
            var collider = GetComponent<BoxCollider>();
            if(collider != null && collider.enabled)
            {
                sb.BarfScreenOccur();
                collider.enabled = false;
            }
        }
    }
}
