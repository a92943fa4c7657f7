/*
 * The player's first entry makes the skull's body non-kinematic, and the trigger then removes
 * itself.
 */
using UnityEngine;

public class SkullFalls : MonoBehaviour
{
    public Rigidbody Skull;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            Skull.isKinematic = false;
            Destroy(gameObject);
        }
    }
}
