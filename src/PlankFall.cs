/*
 * Turns a fixed plank into a loose, pickable item: physics takes over, a break sound plays, and
 * the plank is renamed, outlined, given Plank item data and moved to the Item layer.
 */
using UnityEngine;

public class PlankFall : MonoBehaviour
{
    public AudioClip BreakSound;

    public void BreakPlank()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb == null) return;
        rb.isKinematic = false;
        AudioSource.PlayClipAtPoint(BreakSound, transform.position);
        gameObject.AddComponent<OutlineCheck>();
        gameObject.name = "BrokePlank";
        gameObject.AddComponent<ItemSeedData>();
        GetComponent<ItemSeedData>().itemName = "Plank";
        gameObject.layer = LayerMask.NameToLayer("Item");
    }
}
