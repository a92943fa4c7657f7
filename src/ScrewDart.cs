/*
 * Swaps layers between this object and Can: the first collision with an arrow-tagged object, or a
 * call to processKnocked, moves this object to the Item layer and Can to Default.
 */
using UnityEngine;

public class ScrewDart : MonoBehaviour
{
    public bool Hit;
    public GameObject Can;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag != "arrow") return;
        if (Hit) return;
        this.gameObject.layer = LayerMask.NameToLayer("Item");
        Can.layer = LayerMask.NameToLayer("Default");
        this.Hit = true;
    }
    public void processKnocked()
    {
        this.gameObject.layer = LayerMask.NameToLayer("Item");
        if (Can != null) Can.layer = LayerMask.NameToLayer("Default");
        this.Hit = true;
    }
}
