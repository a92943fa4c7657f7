/*
 * Keeps a list of item definitions, each tying an item name to a hand model, a drop point, a count
 * and a pickup sound. Picking up first drops whatever is held: every active hand model is hidden
 * and, when a prefab and drop point are set, a copy of ItemsPrefab is spawned there carrying the
 * item's count. Then the named item's hand model is shown and its sound is played. GetItem and
 * GetItemDefByName both return the first definition with a matching name, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public List<ItemDefs> ItemDefs;
    public AudioSource Audio;
    public GameObject ItemsPrefab;

    public Inventory()
    {
        ItemDefs = new List<ItemDefs>();
    }

    public void PickupItem(string itemName)
    {
        ItemDefs itemDef = ItemDefs.Find(d => d.itemName == itemName);

        // Dropping runs before the name check, so an unknown name still empties the hands.
        DropLogic();
        if (itemDef == null)
            return;

        if (itemDef.handObject)
            itemDef.handObject.SetActive(true);

        if (Audio && itemDef.pickAudioClip != null)
            Audio.PlayOneShot(itemDef.pickAudioClip);
    }

    public ItemDefs GetItemDefByName(string name)
    {
        for (int i = 0; i < ItemDefs.Count; i++)
        {
            if (ItemDefs[i].itemName == name)
            {
                return ItemDefs[i];
            }
        }
        return null;
    }

    public void DropLogic()
    {
        // Every active hand model is dropped, so if more than one is shown, each spawns its own
        // copy.
        foreach (ItemDefs itemDef in ItemDefs)
        {
            if (itemDef.handObject && itemDef.handObject.activeSelf)
            {
                itemDef.handObject.SetActive(false);

                if (ItemsPrefab && itemDef.dropPoint)
                {
                    GameObject newItem = Instantiate(
                        ItemsPrefab,
                        itemDef.dropPoint.position,
                        itemDef.dropPoint.rotation
                    );
                    ItemSpawn itemSpawnScript = newItem.GetComponent<ItemSpawn>();
                    // The spawned prefab is expected to carry ItemSpawn; the definition's itemInt
                    // becomes its CountItem.
                    itemSpawnScript.CountItem = itemDef.itemInt;
                }
            }
        }
    }

    public ItemDefs GetItem(string itemName)
    {
        return ItemDefs.Find(d => d.itemName == itemName);
    }
}

/// <summary>
/// Serializable so the list can be edited in the inspector.
/// </summary>
[System.Serializable]
public class ItemDefs
{
    public string itemName;
    public GameObject handObject;
    public Transform dropPoint;
    public string textHighlighted;
    public int itemInt;
    public AudioClip pickAudioClip;
}
