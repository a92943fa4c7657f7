/*
 * Keeps HF.InTR true while a Player-tagged collider is inside this trigger and false once it
 * leaves; HideFix will not enter its hide state while InTR is true.
 */
using UnityEngine;

public class HideDisable : MonoBehaviour
{
    public HideFix HF;

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            HF.InTR = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            HF.InTR = false;
        }
    }
}
