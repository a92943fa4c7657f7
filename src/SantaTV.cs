/*
 * When CanActivate is false, the object destroys itself at Start; otherwise the player's first
 * entry activates TVVid and destroys this trigger, so it fires only once.
 */
using UnityEngine;

public class SantaTV : MonoBehaviour
{
    public GameObject TVVid;
    public bool CanActivate;
    private void Start()
    {
        if (!CanActivate)
        {
            Destroy(this.gameObject);
        
        }
       
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && CanActivate)
        {
            TVVid.SetActive(true);
            Destroy(this.gameObject);
        
        }
    }
}
