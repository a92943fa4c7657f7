/*
 * When a seed item enters its trigger, moves one scene item to a spot under this object. Awake
 * builds a table from item names to the scene item's transform and the name of a child spot.
 * OnTriggerEnter reads the entering object's ItemSeedData name, looks it up, finds that child, and
 * copies the child's position and rotation onto the mapped item. The transform moved is the mapped
 * one, not necessarily the object that entered. RepositionedItem limits this to one move per
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemRepositionSeed : MonoBehaviour
{
    /// <summary>
    /// Set after the first successful move; once true, every later entry is ignored, including the
    /// Rigid step.
    /// </summary>
    public bool RepositionedItem = false;
    public Transform Pliers;
    public Transform MasterKey;
    public Transform Hammer;
    public Transform PDKey;
    public Transform Code;
    public Transform SafeKey;
    public Transform WPKey;
    public Transform Battery;
    public Transform Winch;
    public Transform Melon;
    public Transform PlayHouseKey;
    public Transform RedCog;  
    public Transform OrangeCog;
    public Transform Barrel;
    public Transform Buttstock;
    public Transform Trigger;
    public Transform CarKey;
    public Transform SparkPlug;
    public Transform Gas;
    public Transform Engine;
    public Transform CarBattery;
    public Transform Wrench;
    public Transform Book;
    public Transform Meat;
    public Transform SPKey;
    public Transform Remote;
    public Transform BirdSeed;
    public Transform WheelCrank;
    public Transform ChainCutter;
    public Transform WoodenStick;
    public Transform RustyKey;
    public Transform RoboData;
    public Transform Baton;
    public Transform ECKey;
    public Transform Fuse;
    /// <summary>
    /// When set, an entering Item-layer object becomes non-kinematic, whether or not anything was
    /// moved.
    /// </summary>
    public bool Rigid = false;
    /// <summary>
    /// Built in Awake, so OnTriggerEnter depends on Awake having run first.
    /// </summary>
    public Dictionary<string, (Transform item, string spotName)> itemMap;

    public void Awake()
    {
        // Keys must match ItemSeedData.itemName exactly and sometimes differ from the field names:
        // "PlayKey" maps PlayHouseKey, "ElectricBaton" maps Baton, and "CabinetKey" maps ECKey.
        // RedCog and OrangeCog share one spot.
        itemMap = new Dictionary<string, (Transform, string)>
        {
            { "Pliers", (Pliers, "SpotReposition_Pliers") },
            { "MasterKey", (MasterKey, "SpotReposition_MasterKey") }, 
            { "Hammer", (Hammer, "SpotReposition_Hammer") },
            { "PDKey", (PDKey, "SpotReposition_PDKey") },
            { "Code", (Code, "SpotReposition_Code") },
            { "SafeKey", (SafeKey, "SpotReposition_SafeKey") },
            { "WPKey", (WPKey, "SpotReposition_WPKey") },
            { "Battery", (Battery, "SpotReposition_Battery") },
            { "Winch", (Winch, "SpotReposition_Winch") },
            { "Melon", (Melon, "SpotReposition_Melon") },
            { "PlayKey", (PlayHouseKey, "SpotReposition_PlayHouseKey") },
            { "RedCog", (RedCog, "SpotReposition_Cogs") },
            { "OrangeCog", (OrangeCog, "SpotReposition_Cogs") },
            { "Shotgun_Barrel", (Barrel, "SpotReposition_Barrel") },
            { "Shotgun_Buttstock", (Buttstock, "SpotReposition_Buttstock") },
            { "Shotgun_Trigger", (Trigger, "SpotReposition_Trigger") },
            { "CarKey", (CarKey, "SpotReposition_CarKey") },
            { "SparkPlug", (SparkPlug, "SpotReposition_SparkPlug") },
            { "Gas", (Gas, "SpotReposition_Gas") },
            { "Engine", (Engine, "SpotReposition_Engine") },
            { "CarBattery", (CarBattery, "SpotReposition_CarBattery") },
            { "Wrench", (Wrench, "SpotReposition_Wrench") },
            { "Book", (Book, "SpotReposition_Book") },
            { "Meat", (Meat, "SpotReposition_Meat") },
            { "SPKey", (SPKey, "SpotReposition_SPKey") },
            { "Remote", (Remote, "SpotReposition_Remote") },
            { "BirdSeed", (BirdSeed, "SpotReposition_Seed") },
            { "WheelCrank", (WheelCrank, "SpotReposition_WheelCrank") },
            { "ChainCutter", (ChainCutter, "SpotReposition_ChainCutter") },
            { "WoodenStick", (WoodenStick, "SpotReposition_Stick") },
            { "RustyKey", (RustyKey, "SpotReposition_RustyKey") },
            { "RoboData", (RoboData, "SpotReposition_Data") },
            { "ElectricBaton", (Baton, "SpotReposition_Baton") },
            { "CabinetKey", (ECKey, "SpotReposition_ECKey") },
            { "Fuse", (Fuse, "SpotReposition_Fuse") },
        };
    }

    public void OnTriggerEnter(Collider other)
    {
        // Objects on other layers are ignored, as is everything once an item has been moved.
        if (other.gameObject.layer != LayerMask.NameToLayer("Item") || RepositionedItem) return;

        var itemData = other.GetComponent<ItemSeedData>();
        // A missing ItemSeedData or an unknown name skips the move but still reaches the Rigid
        // step.
        if (itemData != null && itemMap.TryGetValue(itemData.itemName, out var entry))
        {
            // Only direct children are searched, so a spot nested deeper is not found and nothing
            // moves.
            Transform spot = FindChildByName(transform, entry.spotName);
            if (spot != null && entry.item != null)
            {
                entry.item.position = spot.position;
                entry.item.rotation = spot.rotation;
                RepositionedItem = true;
            }
        }

        if (Rigid)
        {
            other.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    /// <summary>
    /// Scans only the immediate children; the first exact name match wins, and null is returned if
    /// none matches.
    /// </summary>
    public Transform FindChildByName(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
                return child;
        }
        return null;
    }
}
