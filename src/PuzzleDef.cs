/*
 * Serializable data for one puzzle: its name, its spawn point, name lists for allowed, excluded,
 * required and contained items, forbidden combos, and a Priority that defaults to 16.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class PuzzleDef
{
    public string puzzleName;
    public Transform spawnPoint;
    public List<string> allowedItemNames = new List<string>();
    public List<string> excludeItemNames = new List<string>();
    public int Priority = 16;
    public List<string> requiredItemNames = new List<string>();
    public List<PuzzleForbiddenCombo> forbiddenCombos = new List<PuzzleForbiddenCombo>();
    public List<string> containedItems = new List<string>();
}
