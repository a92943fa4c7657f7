/*
 * Turns off physics contact between the player collider and each collider in collidersAvoid while
 * the player is inside this trigger; exiting the trigger or calling TurnBackOn restores contact.
 */
using UnityEngine;

public class PlayerVsEnemyCollisionTrigger : MonoBehaviour
{
    public Collider player;
    public Collider[] collidersAvoid;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
            SetIgnore(true);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
            SetIgnore(false);
    }

    public void TurnBackOn()
    {
        SetIgnore(false);
    }

    /// <summary>
    /// IgnoreCollision works on pairs, so one call is made per avoided collider.
    /// </summary>
    void SetIgnore(bool ignore)
    {
        for (int i = 0; i < collidersAvoid.Length; i++)
            Physics.IgnoreCollision(player, collidersAvoid[i], ignore);
    }
}
