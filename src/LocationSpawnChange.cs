/*
 * While the player stays inside this trigger, each physics step calls the method on HE that
 * matches LocationPoint 1 to 4; any other value does nothing.
 */
using UnityEngine;

public class LocationSpawnChange : MonoBehaviour
{
    public HE_Spawn HE;
    public float LocationPoint;

    void OnTriggerStay(Collider other)
    {
       
        if (other.gameObject.tag != "Player") { return; };
        if (LocationPoint == 1)
        {
            HE.EnterF1();
        }
        if (LocationPoint == 2)
        {
            HE.EnterF2();
        }
        if (LocationPoint == 3)
        {
            HE.EnterCellar();
        }
        if (LocationPoint == 4)
        {
            HE.EnterOldH();
        }
    }
}
