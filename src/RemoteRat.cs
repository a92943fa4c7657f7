/*
 * Impact runs once: the first call makes every listed rigidbody non-kinematic so physics takes
 * over, and if TheOne is set it also disables DisableNoiseRepos and plays DoorsOpenSubBasement.
 */
using UnityEngine;

public class RemoteRat : MonoBehaviour
{
    public Rigidbody[] RigidBodies;
    public bool TheOne;
    public Animation Doors; 
    public bool HasBeenImpacted;
    public GameObject DisableNoiseRepos;

    public void Impact()
    {
      
        if (HasBeenImpacted) return;
        HasBeenImpacted = true;
        foreach (var Body in RigidBodies)
        {
            Body.isKinematic = false;

        }
        if (TheOne)
        {
            DisableNoiseRepos.SetActive(false);
            Doors.Play("DoorsOpenSubBasement");
        }
    }
}
