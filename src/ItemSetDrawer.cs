/*
 * Accepts the first object on the "Item" layer that enters the drawer's trigger, then plays the
 * CloseDoor animation. When the PlayerPrefs "SlendrinaEnemy" and "FlashL" are both 1, the object's
 * ItemSeedData name is looked up in StoreItems. On a match, a copy of the Item prefab is spawned
 * under SlendrinaItemsStore, and the mapped number is handed to its ItemSpawn. The entered object
 * is destroyed whether or not it matched; otherwise it is parented to the drawer. Five seconds
 * after Start the drawer seals itself regardless.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSetDrawer : MonoBehaviour
{
    /// <summary>
    /// Once true, OnTriggerEnter ignores every later object; it is set by the first accepted item
    /// or by the Start timer.
    /// </summary>
    public bool PlacedItemIn;
    public GameObject SlendrinaItemsStore;
    public GameObject Item;
    public Animation Anim;
    public AnimationClip CloseDoor;

    /// <summary>
    /// Values become ItemSpawn.CountItem, a one-based index into its ActionItems array; e.g.
    /// "Pliers" maps to 2, which selects plier, the second entry.
    /// </summary>
    private static readonly Dictionary<string, float> StoreItems = new Dictionary<string, float>
    {
        { "MasterKey", 16f },
        { "CarKey", 9f },
        { "RedCog", 17f },
        { "OrangeCog", 18f },
        { "RoboData", 25f },
        { "PDKey", 15f },
        { "SafeKey", 27f },
        { "Pliers", 2f },
        { "WPKey", 45f },
        { "PlayKey", 23f },
        { "Shotgun_Trigger", 31f },
        { "SparkPlug", 34f },
        { "Meat", 19f },
        { "Wrench", 51f },
        { "Remote", 24f },
        { "RustyKey", 26f },
        { "WheelCrank", 49f },
        { "SPKey", 35f }
    };

    private void Start()
    {
        StartCoroutine(SetItOff());
    }

    private IEnumerator SetItOff()
    {
        // If nothing has been placed after five seconds, the drawer closes empty.
        yield return new WaitForSeconds(5f);
        PlacedItemIn = true;
        Anim.Play(CloseDoor.name);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(!PlacedItemIn && other.gameObject.layer == LayerMask.NameToLayer("Item"))
        {
            if(PlayerPrefs.GetInt("SlendrinaEnemy") == 1 && PlayerPrefs.GetInt("FlashL") == 1)
            {
                ItemSeedData ItemReference = other.gameObject.GetComponent<ItemSeedData>();
                // A missing ItemSeedData or an unknown name skips the spawn, but the object is
                // still consumed and destroyed below.
                if(ItemReference != null && StoreItems.TryGetValue(ItemReference.itemName, out float itemID))
                {
                    GameObject SlendrinaSpawnItem = Instantiate(Item, SlendrinaItemsStore.transform.position, SlendrinaItemsStore.transform.rotation);
                    ItemSpawn ISpawn = SlendrinaSpawnItem.GetComponent<ItemSpawn>();
                    ISpawn.CountItem = itemID;
                    // Zero force, so the released item is not pushed when ItemSpawn activates it.
                    ISpawn.DropForceItem = 0f;
                    SlendrinaSpawnItem.transform.parent = SlendrinaItemsStore.transform;
                }
                PlacedItemIn = true;
                Destroy(other.gameObject);
            }
            else
            {
                PlacedItemIn = true;
                // When either pref is not 1, the object stays inside the drawer as its child
                // instead of being converted.
                other.transform.SetParent(transform);
            }
            Anim.Play(CloseDoor.name);
        }
    }
}
