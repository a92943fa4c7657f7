/*
 * Lets one object save its world pose at Start and restore it when Furniture.CleanUp calls
 * CleanUpFurniture. WithRigidbody then chooses between putting the object back on the "Moves"
 * layer and making its Rigidbody kinematic with TriggerFall.Fell cleared.
 */
using UnityEngine;

public class FurnitureUnit : MonoBehaviour
{
    // ── Fields ────────────────────────────────────────────────────────────
    public Vector3 InitialPosition;
    public Quaternion InitialRotation;
    public bool WithRigidbody;

    // ── Unity callbacks ───────────────────────────────────────────────────
    private void Start()
    {
        InitialPosition = transform.position;
        InitialRotation = transform.rotation;
    }

    // ── Public ────────────────────────────────────────────────────────────
    /// <summary>
    /// Called by Furniture.CleanUp(). Restores the initial position/rotation,
    /// then either the default layer or the kinematic, not-fallen state.
    /// </summary>
    public void CleanUpFurniture()
    {
        transform.position = InitialPosition;
        transform.rotation = InitialRotation;

        if (!WithRigidbody)
        {
            gameObject.layer = LayerMask.NameToLayer("Moves");
        }
        else
        {
            var rb = GetComponent<Rigidbody>();
            // With no Rigidbody the TriggerFall flag is left as it is, and in this branch the
            // layer is never changed.
            if (rb != null)
            {
                rb.isKinematic = true;
                var trigger = GetComponent<TriggerFall>();
                if (trigger != null)
                    trigger.Fell = false;
            }
        }
    }
}
