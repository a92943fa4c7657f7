/*
 * Serializable data for one spawn area: its candidate spots, item limit, allowed item names and a
 * mandatory item, plus runtime-only counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnArea
{
    public string areaName;
    public Transform[] freeSpots;
    public int maxItems = 1;
    /// <summary>
    /// Kept out of Unity serialization, so these counters start from their initializers and are not
    /// saved.
    /// </summary>
    [NonSerialized]
    public int currentItems = 0;
    [NonSerialized]
    public List<Transform> usedSpots = new List<Transform>();
    public List<string> allowedItemNames = new List<string>();
    public string mandatoryItemName;
}
