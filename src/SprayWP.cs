/*
 * Blinds the player on contact through the player's screen effects and then destroys itself.
 */
using UnityEngine;
public class SprayWP : MonoBehaviour
{
    public GameObject PlayerStatus;
    void Start()
    {
        // The player manager is found by name at start; if it is absent, every later contact is
        // ignored.
        this.PlayerStatus = GameObject.Find("PlayerManage");
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Player" || this.PlayerStatus == null) return;
        PlayerStatus status = this.PlayerStatus.GetComponent<PlayerStatus>();
        if (status != null && status.ScreenEffects != null)
        {
            status.ScreenEffects.BlindedAction();
            // The destroy happens only after a successful blind, so a contact with no
            // ScreenEffects leaves the object in place.
            Destroy(this.gameObject);
        }
    }
}
