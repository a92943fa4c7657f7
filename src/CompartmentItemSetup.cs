/*
 * A trigger that accepts one item whose ItemSeedData name is in SpecificTags and parents it here,
 * while any other item is moved to RedirectPosition and made non-kinematic. After five seconds the
 * compartment counts as filled anyway and stops reacting.
 */
using UnityEngine;
using System.Collections;

public class CompartmentItemSetup : MonoBehaviour
{
    public bool PlacedItemIn;
    public Transform RedirectPosition;
    public string[] SpecificTags;

    void Start()
    {
        StartCoroutine(SetItOff());
    }

    IEnumerator SetItOff()
    {
        yield return new WaitForSeconds(5);

        PlacedItemIn = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (PlacedItemIn) return;
        // Only objects on the Item layer are checked, and each of them must carry ItemSeedData.
        if (other.gameObject.layer != LayerMask.NameToLayer("Item")) return;

        bool tagCorrect = false;

        foreach (string tag in SpecificTags)
        {
            if (other.gameObject.GetComponent<ItemSeedData>().itemName == tag)
            {
                tagCorrect = true;
            }
        }

        if (tagCorrect)
        {
            PlacedItemIn = true;
            other.transform.SetParent(transform);
            return;
        }

        other.transform.position = RedirectPosition.position;

        Rigidbody rb = other.transform.GetComponent<Rigidbody>();
        if (rb != null)
            rb.isKinematic = false;
    }
}
