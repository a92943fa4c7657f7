using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weight plate that works the hatch "LockedLucka". Items (objects with ItemSeedData) resting in
/// its trigger weigh it down, and so does the double barrel SH2 while it lies on the plate. The
/// hatch opens when the plate gets weighed down and closes when the last weight leaves it.
/// </summary>
public class WeightController : MonoBehaviour
{
    /// <summary>
    /// The hatch. Its ClosedName is "LockedLucka", the name the interaction ray gives the hint for.
    /// </summary>
    public AnimatedStuff Lucka;
    /// <summary>
    /// The double barrel shotgun lying on the plate; it weighs the plate down while active.
    /// </summary>
    public GameObject SH2;
    public List<ItemSeedData> ItemsOnPlate = new List<ItemSeedData>();
    /// <summary>
    /// Whether the plate was weighed down last frame; the hatch moves only when this changes.
    /// </summary>
    public bool Weighted;

    private void Update()
    {
        bool weighted = ItemsOnPlate.Count > 0 || SH2.activeSelf;
        if (weighted == Weighted) return;
        Weighted = weighted;
        if (weighted) Lucka.OpenAction();
        else Lucka.CloseAction();
    }

    private void OnTriggerEnter(Collider other)
    {
        ItemSeedData item = other.GetComponent<ItemSeedData>();
        if (item != null && !ItemsOnPlate.Contains(item)) ItemsOnPlate.Add(item);
    }

    private void OnTriggerExit(Collider other)
    {
        RemoveItem(other.GetComponent<ItemSeedData>());
    }

    /// <summary>
    /// Takes an item off the plate. Called by ItemSeedData when the item is destroyed, as when the
    /// player picks it up.
    /// </summary>
    public void RemoveItem(ItemSeedData item)
    {
        ItemsOnPlate.Remove(item);
    }

    /// <summary>
    /// Removes the double barrel from the plate: it was picked up, or Grandpa carries it
    /// ("Grandpa" 2).
    /// </summary>
    public void RevSH2()
    {
        SH2.SetActive(false);
    }
}
