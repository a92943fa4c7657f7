/*
 * A slot that accepts one item on the Item layer and parents it to itself. In CodeOnly mode, only
 * an item named "Code" is accepted; it is parented to the animated object and the door-closing
 * clip plays at once. After five seconds the slot closes anyway through PlacedItemIn, and in
 * CodeOnly mode the door clip also plays then.
 */
using System.Collections;
using UnityEngine;

public class ItemSetAsChild : MonoBehaviour
{
    public bool PlacedItemIn;
    public bool CodeOnly;
    public Animation Anim;
    public AnimationClip CloseDoor;

    private void Start()
    {
        StartCoroutine(SetItOff());
    }

    IEnumerator SetItOff()
    {
        // After this delay no item can be placed, even if none was.
        yield return new WaitForSeconds(5);
        PlacedItemIn = true;

        if (CodeOnly == true)
        {
            Anim.Play(CloseDoor.name);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (PlacedItemIn || other.gameObject.layer != LayerMask.NameToLayer("Item"))
            return;

        // When not CodeOnly, any Item-layer object is taken.
        if (!CodeOnly)
        {
            PlacedItemIn = true;
            other.transform.SetParent(transform);
            return;
        }

        ItemSeedData item = other.gameObject.GetComponent<ItemSeedData>();
        if (item != null && item.itemName == "Code")
        {
            PlacedItemIn = true;
            // Parenting to the animated object makes the code move with the door as it closes.
            other.transform.SetParent(Anim.gameObject.transform);
            Anim.Play(CloseDoor.name);
        }
    }
}
