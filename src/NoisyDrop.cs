/*
 * On start, destroys every other object tagged AppliedTagName, so only the latest drop remains;
 * touching a golv, grus, water or Noice surface makes its Rigidbody kinematic so it stays put.
 */
using UnityEngine;

public class NoisyDrop : MonoBehaviour
{
    public GameObject[] OtherNoises;
    public string AppliedTagName;
   void Start()
    {
        OtherNoises = GameObject.FindGameObjectsWithTag(AppliedTagName);

        // Delete all others
        foreach (GameObject obj in OtherNoises)
        {
            if (obj != this.gameObject)
                Destroy(obj);
        }

    }
    void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag;
        if (tag == "golv" ||tag == "grus" || tag == "water" || tag == "Noice")
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb != null)
                rb.isKinematic = true;
        }
    }
}
