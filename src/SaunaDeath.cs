/*
 * Tracks by tag whether granny or grandpa is inside this trigger and copies that into their
 * IsInSauna flag. Each frame, a Presence flag is true only when that grandparent is inside, the
 * handle is down and the steam switch is on.
 */
using UnityEngine;

public class SaunaDeath : MonoBehaviour
{
    public AI_Granny Granny;
    public AI_Grandpa Grandpa;

    public bool GrannyIn, GrandpaIn;
    public bool GrannyPresence, GrandpaPresence;
    public Sauna Sauna;

    private void Update()
    {
        GrannyPresence = Sauna.PutHandle && Sauna.SwitchOn && GrannyIn;
        GrandpaPresence = Sauna.PutHandle && Sauna.SwitchOn && GrandpaIn;  
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "granny")
        {
            GrannyIn = true;
            Granny.IsInSauna = true;
        }

        if (other.gameObject.tag == "granpa")
        {
            GrandpaIn = true;
            Grandpa.IsInSauna= true;    
        }
    }


    void OnTriggerExit(Collider other)
    {
        // Leaving the trigger clears both the local flag and the AI's IsInSauna.
        if (other.gameObject.tag == "granny")
        {
            GrannyIn = false; 
            Granny.IsInSauna = false;
        }

        if (other.gameObject.tag == "granpa")
        {
            GrandpaIn = false;  
            Grandpa.IsInSauna = false;
        }
    }


}
