/*
 * Calls the spider jumpscare's SpiderTimerOff when the player enters, but only while its
 * AbleToSpider flag is set.
 */
using UnityEngine;

public class TriggerSpiderDeactivate : MonoBehaviour
{
    public SpiderJumpscare SJ;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && SJ.AbleToSpider == true)
        {
            SJ.SpiderTimerOff();
        }
    }
}
