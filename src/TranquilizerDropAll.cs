/*
 * Tracks darts that are resting inside this trigger. Once enough of them gather, they are all
 * moved back to a reset point after a delay. The trigger also makes certain named items fall when
 * they touch it by turning off their kinematic flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TranquilizerDropAll : MonoBehaviour
{
    /// <summary>
    /// The new field hides Component.tag, so comparisons use this configurable "arrow" string
    /// rather than the object's own tag.
    /// </summary>
    public new string tag = "arrow";

    public float MaxCount = 3;
    public List<GameObject> inside = new List<GameObject>();

    public float TimerDart;
    public float TimerMaxDart = 7;
    public Transform ReposDart;

    void Start()
    {
        // On difficulty 5, a single dart is enough to start the reset timer.
        if (PlayerPrefs.GetInt("Diff") == 5)
        {
            MaxCount = 1;
        }
    }

    void Update()
    {
        // The timer only runs while the count is at or above the limit; dropping below resets it,
        // so the 7 s must pass with no break.
        if(inside.Count >= MaxCount)
        {
            TimerDart += Time.deltaTime;

            if(TimerDart >= TimerMaxDart)
            {
                TimerDart = 0f;
                // Darts are moved but stay in the list until their exit callbacks remove them.
                foreach(GameObject dart in inside)
                {
                    dart.transform.position = ReposDart.position;
                }
            }
        }
        else
        {
            TimerDart = 0f;
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(tag) && !inside.Contains(other.gameObject))
        {
            inside.Add(other.gameObject);
        }
        var seed = other.gameObject.GetComponent<ItemSeedData>();
        if (seed)
        {
            // Only these four item names are released, whether or not the object also carries the
            // dart tag.
            if (seed.itemName == "Gas" || seed.itemName == "CarBattery" || seed.itemName == "BirdSeed" || seed.itemName == "Melon")
            {
                var rgbd = other.GetComponent<Rigidbody>();
                if (rgbd)
                {
                    rgbd.isKinematic = false;
                }
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag(tag) && inside.Contains(other.gameObject))
        {
            inside.Remove(other.gameObject);
        }
    }
}
