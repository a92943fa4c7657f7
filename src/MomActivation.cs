/*
 * When a Player-tagged object enters, activates Mom, MomAppearS and MusicCellar, then destroys
 * this trigger object.
 */
using UnityEngine;

public class MomActivation : MonoBehaviour
{
    public GameObject MomAppearS;
    public GameObject Mom;
    public GameObject MusicCellar;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Player") return; 
        Mom.SetActive(true);
        MomAppearS.SetActive(true);
        MusicCellar.SetActive(true);
        Destroy(gameObject);
    }
}
