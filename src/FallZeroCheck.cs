/*
 * Tracks whether the player stands in this trigger area while not falling, exposed as OnCloset,
 * which stays true for MaxTimerBack seconds after leaving. Trigger callbacks set InArea, and
 * Update turns it into OnCloset. Area state is cleared whenever the player object is inactive.
 */
using UnityEngine;

public class FallZeroCheck : MonoBehaviour
{
    public float TimerBack;
    public float MaxTimerBack = 1f;
    public bool OnCloset;

    public bool InArea;

    public GameObject PlayerObj;

    void Update()
    {
        //Makes sure the player is activated, preventing trigger checks from instantly happening
        if (!PlayerObj.activeSelf)
        {
            InArea = false;
            TimerBack = 0;
        }

        if (InArea & PlayerObj.activeSelf)
        {
            TimerBack = 0;
            FallingHolder FH = PlayerObj.GetComponent<FallingHolder>();
            if (FH != null)
            {
                // OnCloset is only set while not falling, so passing through the area mid-fall
                // doesn't count.
                if (!FH.isFalling)
                {
                    OnCloset = true;
                }
            }
        }
        else
        {
            if (OnCloset)
            {
                TimerBack += Time.deltaTime;

                // Example: with MaxTimerBack 1, OnCloset clears on the first frame more than 1 s
                // after leaving the area.
                if (TimerBack > MaxTimerBack)
                {
                    TimerBack = 0;
                    OnCloset = false;
                }
            }
        }
    }

    void OnTriggerStay (Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            InArea = true;
        }
    }

    void OnTriggerExit (Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            InArea = false;
        }
    }
}
