/*
 * Sets PickRay.IsCloseRemote true on every physics step the player stays in this trigger, and
 * false when the player leaves it.
 */
using UnityEngine;

public class RemoteTrigger : MonoBehaviour
{
    public PickRay Ray; 
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Ray.IsCloseRemote = true;  
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Ray.IsCloseRemote = false;
        }
    }
}
