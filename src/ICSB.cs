/*
 * Keeps ObjectCover active exactly when neither shotgun hand object is active, calling SetActive
 * only when its current state disagrees.
 */
using UnityEngine;

public class ICSB : MonoBehaviour
{
    public GameObject ShotgunHand;
    public GameObject ShotgunDHand;
    public GameObject ObjectCover;

    void Update()
    {
        // Either shotgun showing means the cover must be hidden.
        bool Hide = ShotgunHand.activeSelf || ShotgunDHand.activeSelf;

        if (ObjectCover.activeSelf == true)
        {
            if (Hide == true)
            {
                ObjectCover.SetActive(false);
            }
        }
        else
        {
            if (Hide == false)
            {
                ObjectCover.SetActive(true);
            }
        }
    }
}
