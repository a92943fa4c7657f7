/*
 * Once at start, gives every Rigidbody found on a collider within RadiusImpact of this object an
 * outward impulse of size PushImpact.
 */
using UnityEngine;

public class ImpactBodies : MonoBehaviour
{
    public float RadiusImpact = 20f;
    public float PushImpact = 15f;
    
    void Start()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, RadiusImpact);
        
        foreach (Collider nearbyObject in colliders)
        {
            Rigidbody rb = nearbyObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // The direction is normalized, so the push does not weaken with distance; a body
                // found through several colliders is pushed once per collider.
                Vector3 forceDirection = (nearbyObject.transform.position - transform.position).normalized;
                rb.AddForce(forceDirection * PushImpact, ForceMode.Impulse);
            }
        }
    }
}
