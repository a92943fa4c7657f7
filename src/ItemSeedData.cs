/*
 * Tags an item with its name, a category and the names of the items it contains; when destroyed,
 * it tells the scene's WeightController, if one exists, to remove it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSeedData : MonoBehaviour
{
    public string itemName;

    [Tooltip("1=escape-only, 2=escape+puzzle, 3=puzzle-only, 3=free")]
    public int category;

    public List<string> containedItems;

    public void OnDestroy()
    {
        WeightController w = FindObjectOfType<WeightController>();
        if (w != null) w.RemoveItem(this);
    }
}
