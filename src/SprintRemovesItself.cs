/*
 * Lets the Sprint object fall by turning on its physics, and counts each drop in the prison
 * capture trigger.
 */
using UnityEngine;
public class SprintRemovesItself : MonoBehaviour
{
    public GameObject Sprint;
    public PrisonCaptureTrigger PCT;
    public void DropSprint()
    {
        Rigidbody rb = Sprint.GetComponent<Rigidbody>();
        if (rb != null)
        {
            if (rb.isKinematic)
            {
                rb.isKinematic = false;
            }
            // The counter goes up on every call where a rigidbody exists, even if the body was
            // already non-kinematic.
            PCT.Sprints += 1;
        }
    }
}
