using UnityEngine;

/// <summary>
/// While the player stays in this trigger, Highlight mirrors whether PickRay's H_PL object is
/// active, and leaving the trigger hides it.
/// </summary>
public class PlankPlacementTrigger : MonoBehaviour
{
    public GameObject Highlight;
    public PickRay PickRay;

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Highlight.SetActive(PickRay.H_PL.activeSelf);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
            Highlight.SetActive(false);
    }
}
