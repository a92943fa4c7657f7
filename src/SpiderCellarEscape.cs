/*
 * Triggers the cellar escape once, the first time the player enters this trigger.
 */
using UnityEngine;
public class SpiderCellarEscape : MonoBehaviour
{
    public Escapes Escapes;
    public bool Stopped;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !Stopped)
        {
            this.Escapes.EscapeCellar();
            // Stopped is set after the call and never cleared, so later entries do nothing.
            Stopped = true;
        }
    }
}
