/*
 * Serializable record that pairs an item name with a forbidden item and a list of puzzle names.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class PuzzleForbiddenCombo
{
    public string itemName;
    public string forbiddenItem;
    public List<string> forbiddenPuzzles = new List<string>();
}
