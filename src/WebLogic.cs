using UnityEngine;

/// <summary>
/// A web the mother spider lays (the "WebTrap" collider). Walking into it sets the player's
/// MobileFPS.InWeb, which slows them until they leave it or tear it. Each RemoveAttempt plays the
/// Tear clip and counts one pull; RayRemoveTraps makes no attempt while a clip plays, so holding F
/// pulls once per clip. Pulls are kept when the key is let go. At PullsNeeded pulls the web is
/// destroyed and the player is let go.
/// </summary>
public class WebLogic : MonoBehaviour
{
    public Animation Anim;
    public AnimationClip Tear;
    public int Pulls;
    public int PullsNeeded = 4;
    public MobileFPS Caught;

    public void RemoveAttempt()
    {
        Pulls++;
        if (Pulls < PullsNeeded)
        {
            Anim.Play(Tear.name);
            return;
        }
        // A destroyed web sends no trigger exit, so the player is released here.
        if (Caught != null) Caught.InWeb = false;
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Caught = other.GetComponent<MobileFPS>();
            Caught.InWeb = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Caught.InWeb = false;
            Caught = null;
        }
    }
}
