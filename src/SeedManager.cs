/*
 * Lays out scene items on puzzle spawn points and free spawn spots using a seeded System.Random,
 * then checks that the layout has no circular item/puzzle requirements and that every required
 * item can be reached. Awake builds a name lookup, and Start runs GeneratePlacement.
 * GeneratePlacement snapshots every item's transform, then makes up to MaxAttempts tries with the
 * seed Seed + attempt. Each try restores the snapshot and clears the shared bookkeeping
 * (usedItemNames, usedPuzzleSpawns, puzzleHasItem, area counters) before any placement. All
 * placement helpers and Shuffle read rnd, so it must be assigned before they run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SeedManager : MonoBehaviour
{
    /// <summary>
    /// Every item that can be placed; items without an ItemSeedData component are ignored by lookup
    /// and placement.
    /// </summary>
    public List<GameObject> allItems = new List<GameObject>();
    public List<PuzzleDef> puzzleDefs = new List<PuzzleDef>();
    /// <summary>
    /// Item names that get an extra placement pass so they are always placed somewhere, on a puzzle
    /// spawn or in a free area.
    /// </summary>
    public List<string> requiredEscapeItemNames = new List<string>();
    public SpawnArea[] spawnAreas;

    /// <summary>
    /// GeneratePlacement overwrites this from PlayerPrefs, so the inspector value is not the seed
    /// actually used.
    /// </summary>
    public int Seed = 12345;
    /// <summary>
    /// Has effect only when the PlayerPrefs key "RandomSeed" is 1; otherwise the stored "GameSeed"
    /// is used.
    /// </summary>
    public bool RandomizeSeed = true;
    public bool activatePlacedItems = true;
    public bool fillAllFreeSpawns = true;
    /// <summary>
    /// Free-spawn items get a non-kinematic Rigidbody only when this is true; items on puzzle
    /// spawns are always kinematic.
    /// </summary>
    public bool Rigid = false;

    /// <summary>
    /// Chance that each escape item first tries a puzzle spawn: with 0.7, a NextDouble draw below
    /// 0.7 tries a puzzle, and anything else goes to a free area.
    /// </summary>
    [Range(0f, 1f)]
    public float EscapeItemPuzzleChance = 0.7f;

    /// <summary>
    /// Recreated on every attempt, so an attempt's draws depend only on Seed + attempt and the
    /// inspector data.
    /// </summary>
    public System.Random rnd;

    /// <summary>
    /// Case-insensitive name to GameObject map; when several items share a name, only the first one
    /// in allItems is kept.
    /// </summary>
    public Dictionary<string, GameObject> itemsByName;
    public HashSet<string> usedItemNames;
    /// <summary>
    /// Puzzle spawn transforms filled in the current attempt; no second item is placed on one.
    /// </summary>
    public HashSet<Transform> usedPuzzleSpawns;
    /// <summary>
    /// Per puzzle name, whether the current attempt put an item on its spawn; only used for
    /// skipping and logging.
    /// </summary>
    public Dictionary<string, bool> puzzleHasItem;
    /// <summary>
    /// Caps retries, so the seeds tried run from Seed + 1 to Seed + 50.
    /// </summary>
    const int MaxAttempts = 50;

    private Dictionary<GameObject, OriginalState> originalStates;

    /// <summary>
    /// kinematic is recorded as true when there is no Rigidbody, which keeps the restore step
    /// harmless for such items.
    /// </summary>
    class OriginalState { public Vector3 pos; public Quaternion rot; public bool active; public bool kinematic; }

    /// <summary>
    /// Lets itemsByName be used before Start; GeneratePlacement rebuilds it on each attempt anyway.
    /// </summary>
    void Awake() { BuildLookup(); }

    void Start() { GeneratePlacement(); }

    public void BuildLookup()
    {
        // Rebuilt from scratch, so renamed or removed items drop out; a null allItems leaves it
        // empty rather than null.
        itemsByName = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        if (allItems == null) return;
        foreach (var go in allItems)
        {
            if (!go) continue;
            var data = go.GetComponent<ItemSeedData>();
            // Skips items with no data or an empty name, and keeps the first GameObject for a
            // duplicate name.
            if (data != null && !string.IsNullOrEmpty(data.itemName) && !itemsByName.ContainsKey(data.itemName))
                itemsByName[data.itemName] = go;
        }
    }

    void SaveOriginalStates()
    {
        // The dictionary is reused, so calling this again replaces the snapshot with the current
        // positions.
        if (originalStates == null) originalStates = new Dictionary<GameObject, OriginalState>(); else originalStates.Clear();
        if (allItems == null) return;
        foreach (var go in allItems)
        {
            if (!go) continue;
            var rb = go.GetComponent<Rigidbody>();
            originalStates[go] = new OriginalState { pos = go.transform.position, rot = go.transform.rotation, active = go.activeSelf, kinematic = (rb == null) || rb.isKinematic };
        }
    }

    public void RestoreOriginalStates()
    {
        // Does nothing until SaveOriginalStates has run once; destroyed objects in the snapshot
        // are skipped.
        if (originalStates == null) return;
        foreach (var kv in originalStates)
        {
            var go = kv.Key; var s = kv.Value;
            if (go)
            {
                go.transform.position = s.pos; go.transform.rotation = s.rot; go.SetActive(s.active);
                var rb = go.GetComponent<Rigidbody>(); if (rb) rb.isKinematic = s.kinematic;
            }
        }
    }

    /// <summary>
    /// Moves the item onto the transform's pose and zeros its velocities so it does not keep motion
    /// from an earlier placement. isKinematic = !isFreeSpawn || !Rigid: a puzzle spawn gives true
    /// in every case, and a free spawn gives false only when Rigid is set.
    /// </summary>
    public void PlaceItemAtTransform(GameObject item, Transform t, bool isFreeSpawn)
    {
        if (!item || !t) return;
        if (activatePlacedItems) item.SetActive(true);
        item.transform.position = t.position; item.transform.rotation = t.rotation;
        var rb = item.GetComponent<Rigidbody>();
        if (rb)
        {
            rb.linearVelocity = Vector3.zero; rb.angularVelocity = Vector3.zero;
            rb.isKinematic = !isFreeSpawn || !Rigid;
        }
    }

    /// <summary>
    /// An allow list, when non-empty, decides alone and the exclude list is then ignored; with both
    /// lists empty any item with data is accepted. Names are trimmed and compared without case, so
    /// " Key " matches "key".
    /// </summary>
    public bool IsItemAllowedForPuzzle(GameObject item, PuzzleDef puzzle)
    {
        if (!item) return false;
        var data = item.GetComponent<ItemSeedData>();
        if (!data || puzzle == null) return false;
        if (puzzle.allowedItemNames != null && puzzle.allowedItemNames.Count > 0)
            return puzzle.allowedItemNames.Any(x => string.Equals(x.Trim(), data.itemName.Trim(), StringComparison.OrdinalIgnoreCase));
        if (puzzle.excludeItemNames != null && puzzle.excludeItemNames.Count > 0)
            return !puzzle.excludeItemNames.Any(x => string.Equals(x.Trim(), data.itemName.Trim(), StringComparison.OrdinalIgnoreCase));
        return true;
    }

    /// <summary>
    /// Rejects putting a container on a puzzle spawn when one of its contained item names is
    /// required by a puzzle sharing that same spawn point. Example: a box holding "Fuse", placed on
    /// the spawn of a puzzle that needs "Fuse", returns false. The requiredItemNames match is exact
    /// and case-sensitive, and missing data or lists count as allowed.
    /// </summary>
    bool IsSafeContainerPlacement(GameObject containerItem, PuzzleDef candidatePuzzle)
    {
        if (!containerItem || candidatePuzzle == null) return true;
        var cont = containerItem.GetComponent<ItemSeedData>();
        if (!cont || cont.containedItems == null || cont.containedItems.Count == 0) return true;
        if (puzzleDefs == null) return true;
        foreach (var item in cont.containedItems)
            foreach (var puzzle in puzzleDefs)
                if (puzzle != null && puzzle.requiredItemNames != null && puzzle.requiredItemNames.Contains(item))
                    if (puzzle.spawnPoint == candidatePuzzle.spawnPoint)
                        return false;
        return true;
    }

    /// <summary>
    /// Picks a random unused spot in the given area, ignoring its maxItems and allowedItemNames.
    /// With no free spot it returns and the item keeps its current position.
    /// </summary>
    public void PlaceItemInSpecificFreeArea(GameObject item, SpawnArea area)
    {
        if (area == null || area.freeSpots == null) return;
        var available = area.freeSpots.Where(t => t != null && (area.usedSpots == null || !area.usedSpots.Contains(t))).ToList();
        if (available.Count == 0) return;
        var t = available[rnd.Next(available.Count)];
        PlaceItemAtTransform(item, t, true);
        area.currentItems++;
        if (area.usedSpots == null) area.usedSpots = new List<Transform>();
        area.usedSpots.Add(t);
    }

    /// <summary>
    /// Tries areas that have room and either accept any item or list this item's name
    /// (case-sensitive). The areas are shuffled with rnd, then the first one with an unused spot
    /// gets the item at a random spot.
    /// </summary>
    public void PlaceItemInFreeArea(GameObject item)
    {
        if (!item) return;
        var data = item.GetComponent<ItemSeedData>();
        if (!data) return;
        var candidates = spawnAreas.Where(area => area != null && area.currentItems < area.maxItems && area.freeSpots != null && area.freeSpots.Length > 0 && (area.allowedItemNames == null || area.allowedItemNames.Count == 0 || area.allowedItemNames.Contains(data.itemName))).ToList();
        Shuffle(candidates);
        foreach (var area in candidates)
        {
            var available = area.freeSpots.Where(t => t != null && (area.usedSpots == null || !area.usedSpots.Contains(t))).ToList();
            if (available.Count > 0)
            {
                var t = available[rnd.Next(available.Count)];
                PlaceItemAtTransform(item, t, true);
                area.currentItems++;
                if (area.usedSpots == null) area.usedSpots = new List<Transform>();
                area.usedSpots.Add(t);
                return;
            }
        }
        // Second pass in array order over areas without a name list. If no spot is found in either
        // pass, the item stays where it was.
        if (spawnAreas != null)
        {
            for (int i = 0; i < spawnAreas.Length; i++)
            {
                var area = spawnAreas[i];
                if (area == null) continue;
                if (area.allowedItemNames == null || area.allowedItemNames.Count == 0)
                {
                    if (area.currentItems < area.maxItems && area.freeSpots != null)
                    {
                        var available = area.freeSpots.Where(t => t != null && (area.usedSpots == null || !area.usedSpots.Contains(t))).ToList();
                        if (available.Count > 0)
                        {
                            var t = available[rnd.Next(available.Count)];
                            PlaceItemAtTransform(item, t, true);
                            area.currentItems++;
                            if (area.usedSpots == null) area.usedSpots = new List<Transform>();
                            area.usedSpots.Add(t);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: for 3 elements, i = 2 swaps with j in 0..2, then i = 1 swaps
    /// with j in 0..1.
    /// </summary>
    public void Shuffle<T>(List<T> list)
    {
        if (list == null) return;
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = rnd.Next(i + 1);
            var temp = list[j]; list[j] = list[i]; list[i] = temp;
        }
    }

    /// <summary>
    /// Finds the puzzle an item currently sits on. It looks for a puzzle spawn within 0.01 units of
    /// the item's world position. Failing that, it finds the first item in allItems whose
    /// containedItems lists this name and recurses on that container. The result depends on where
    /// items were moved, so it means something only after placement. visited stops containment
    /// loops and returns null on a repeat.
    /// </summary>
    public PuzzleDef GetEffectivePuzzleOfItem(string itemName, HashSet<string> visited = null)
    {
        if (string.IsNullOrEmpty(itemName)) return null;
        if (visited == null) visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (visited.Contains(itemName)) return null;
        visited.Add(itemName);
        GameObject itemGameObj;
        if (itemsByName == null || !itemsByName.TryGetValue(itemName, out itemGameObj) || itemGameObj == null) return null;
        if (puzzleDefs != null)
        {
            foreach (var puzzle in puzzleDefs)
            {
                if (puzzle != null && puzzle.spawnPoint != null && Vector3.Distance(itemGameObj.transform.position, puzzle.spawnPoint.position) < 0.01f)
                    return puzzle;
            }
        }
        if (allItems != null)
        {
            foreach (var go in allItems)
            {
                if (!go) continue;
                var data = go.GetComponent<ItemSeedData>();
                if (data != null && data.containedItems != null && data.containedItems.Any(x => string.Equals(x.Trim(), itemName.Trim(), StringComparison.OrdinalIgnoreCase)))
                    return GetEffectivePuzzleOfItem(data.itemName, visited);
            }
        }
        return null;
    }

    /// <summary>
    /// Builds edges from each item to the required items of the puzzle it sits on, then runs a
    /// depth-first search. Node states are 0 unvisited, 1 on the current path and 2 finished;
    /// reaching a state-1 node is a cycle. Example: A on a puzzle needing B and B on a puzzle
    /// needing A gives A→B→A, so the method returns true.
    /// </summary>
    public bool DetectCircularDependencies()
    {
        var adj = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        if (itemsByName != null)
        {
            foreach (var kv in itemsByName)
            {
                var from = kv.Key;
                var outs = new List<string>(); adj[from] = outs;
                var p = GetEffectivePuzzleOfItem(from);
                if (p != null && p.requiredItemNames != null)
                    foreach (var req in p.requiredItemNames)
                        if (!string.IsNullOrEmpty(req)) outs.Add(req);
            }
        }
        var states = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        foreach (var node in adj.Keys) states[node] = 0;
        var pathStack = new Stack<string>();

        bool Dfs(string node)
        {
            states[node] = 1; pathStack.Push(node);
            if (adj.TryGetValue(node, out var outs) && outs != null)
            {
                foreach (var next in outs)
                {
                    int st;
                    // Required names not in itemsByName have no state entry and are skipped as
                    // dead ends.
                    if (!states.TryGetValue(next, out st)) continue;
                    if (st == 0) { if (Dfs(next)) return true; }
                    else if (st == 1) { return true; }
                }
            }
            pathStack.Pop(); states[node] = 2; return false;
        }

        bool hasCycle = false;
        foreach (var node in adj.Keys) { if (states[node] == 0 && Dfs(node)) { hasCycle = true; break; } }
        return hasCycle;
    }

    /// <summary>
    /// Simulates play progress. The start set is every item not sitting on a puzzle. A puzzle
    /// counts as solved once all its non-empty required names are reachable, and solving it makes
    /// the items on it reachable. This repeats until nothing changes.
    /// </summary>
    public bool ValidatePuzzleDependencies()
    {
        // item -> puzzle (or null)
        var itemToPuzzle = new Dictionary<string, PuzzleDef>(StringComparer.OrdinalIgnoreCase);
        if (itemsByName != null) foreach (var kv in itemsByName) itemToPuzzle[kv.Key] = GetEffectivePuzzleOfItem(kv.Key);

        // puzzle -> items
        var puzzleToItems = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        // Puzzles with empty names are left out here and in the closure loop, so they can never
        // unlock items.
        if (puzzleDefs != null) foreach (var p in puzzleDefs) if (p != null && !string.IsNullOrEmpty(p.puzzleName)) puzzleToItems[p.puzzleName] = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        var freeItems = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (itemsByName != null)
        {
            foreach (var name in itemsByName.Keys)
            {
                if (itemToPuzzle.TryGetValue(name, out var pz) && pz != null && !string.IsNullOrEmpty(pz.puzzleName))
                {
                    HashSet<string> set; if (!puzzleToItems.TryGetValue(pz.puzzleName, out set)) { set = new HashSet<string>(StringComparer.OrdinalIgnoreCase); puzzleToItems[pz.puzzleName] = set; }
                    set.Add(name);
                }
                else freeItems.Add(name);
            }
        }

        // requirements (items needed for puzzles and escape list)
        var requirements = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // The requirements set is built but only checked at the end; it does not limit the
        // closure.
        if (puzzleDefs != null) foreach (var p in puzzleDefs) if (p != null && p.requiredItemNames != null) foreach (var r in p.requiredItemNames) if (!string.IsNullOrEmpty(r)) requirements.Add(r);
        if (requiredEscapeItemNames != null) foreach (var r in requiredEscapeItemNames) if (!string.IsNullOrEmpty(r)) requirements.Add(r);

        // fixpoint closure
        var reachableItems = new HashSet<string>(freeItems, StringComparer.OrdinalIgnoreCase);
        var reachablePuzzles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        bool changed = true;
        // Each pass either solves at least one new puzzle or ends the loop, so there are at most
        // one more pass than there are puzzles. Example: free item K unlocks puzzle P1 that needs
        // K, which yields item L on P1, which then unlocks P2 that needs L.
        while (changed)
        {
            changed = false;
            if (puzzleDefs != null)
            {
                foreach (var p in puzzleDefs)
                {
                    if (p == null || string.IsNullOrEmpty(p.puzzleName) || reachablePuzzles.Contains(p.puzzleName)) continue;
                    bool ok = true;
                    if (p.requiredItemNames != null && p.requiredItemNames.Count > 0)
                    {
                        foreach (var req in p.requiredItemNames)
                        {
                            if (string.IsNullOrEmpty(req)) continue;
                            if (!reachableItems.Contains(req)) { ok = false; break; }
                        }
                    }
                    if (ok)
                    {
                        reachablePuzzles.Add(p.puzzleName);
                        HashSet<string> items;
                        if (puzzleToItems.TryGetValue(p.puzzleName, out items))
                            foreach (var it in items) reachableItems.Add(it);
                        changed = true;
                    }
                }
            }
        }

        // An unreachable requirement fails only if it sits on some puzzle. Names not in the
        // lookup, or not on any puzzle, are passed over.
        foreach (var req in requirements)
        {
            if (reachableItems.Contains(req)) continue;
            var ownerPuzzle = GetEffectivePuzzleOfItem(req);
            if (ownerPuzzle != null) return false;
        }
        return true;
    }

    /// <summary>
    /// One attempt runs in this order: pre-assign one item per puzzle, place escape items, place
    /// the pre-assignments, fill still-empty puzzles, place each area's mandatory item, then spread
    /// the leftovers over free spots.
    /// </summary>
    public void GeneratePlacement()
    {
        SaveOriginalStates();
        int attempts = 0; bool success = false;
        // Random.Range with ints excludes the maximum, so the seed lies in 0..999999998.
        // PlayerPrefs.GetInt returns 0 for a missing "GameSeed".
        if (PlayerPrefs.GetInt("RandomSeed") == 1 && RandomizeSeed) Seed = UnityEngine.Random.Range(0, 999999999);
        else Seed = PlayerPrefs.GetInt("GameSeed");

        while (attempts < MaxAttempts && !success)
        {
            attempts++;
            // Example: with Seed 12345, the first attempt uses 12346 and the second 12347.
            rnd = new System.Random(Seed + attempts);
            // Undoes the previous attempt's moves before reusing the same objects.
            RestoreOriginalStates();
            if (usedItemNames == null) usedItemNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase); else usedItemNames.Clear();
            if (usedPuzzleSpawns == null) usedPuzzleSpawns = new HashSet<Transform>(); else usedPuzzleSpawns.Clear();
            if (puzzleHasItem == null) puzzleHasItem = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase); else puzzleHasItem.Clear();
            if (puzzleDefs != null)
                foreach (var p in puzzleDefs)
                    if (p != null && !string.IsNullOrEmpty(p.puzzleName))
                        puzzleHasItem[p.puzzleName] = false;
            if (spawnAreas != null)
            {
                foreach (var area in spawnAreas)
                {
                    // Area counters and used spots are shared with the placement helpers and must
                    // be reset here, or spots would stay blocked across attempts.
                    if (area != null) { area.currentItems = 0; if (area.usedSpots != null) area.usedSpots.Clear(); else area.usedSpots = new List<Transform>(); }
                }
            }
            BuildLookup();
            var itemGameObjs = (allItems != null) ? allItems.Where(x => x != null && x.GetComponent<ItemSeedData>() != null).ToList() : new List<GameObject>();
            // Puzzles without a spawn point are dropped; OrderBy is stable, so puzzles with equal
            // Priority keep their list order.
            var puzzles = (puzzleDefs != null) ? puzzleDefs.Where(p => p != null && p.spawnPoint != null).OrderBy(p => p.Priority).ToList() : new List<PuzzleDef>();
            var itemCandidatesByPuzzle = new Dictionary<PuzzleDef, List<GameObject>>();
            foreach (var puzzle in puzzles)
            {
                // Items of category 4 never become candidates for a puzzle spawn, and containers
                // are filtered by IsSafeContainerPlacement.
                var candidates = itemGameObjs
                    .Where(x => !usedItemNames.Contains(x.GetComponent<ItemSeedData>().itemName))
                    .Where(x => IsItemAllowedForPuzzle(x, puzzle))
                    .Where(x => x.GetComponent<ItemSeedData>().category != 4)
                    .Where(x => IsSafeContainerPlacement(x, puzzle))
                    .ToList();
                itemCandidatesByPuzzle[puzzle] = candidates;
            }
            var assignedByPuzzle = new Dictionary<PuzzleDef, GameObject>();
            // In priority order, each puzzle draws one candidate, and that item is removed from
            // every other puzzle's list so no item is pre-assigned twice.
            foreach (var puzzle in puzzles)
            {
                assignedByPuzzle[puzzle] = null;
                List<GameObject> candidates;
                if (itemCandidatesByPuzzle.TryGetValue(puzzle, out candidates) && candidates.Count > 0)
                {
                    var chosen = candidates[rnd.Next(candidates.Count)];
                    assignedByPuzzle[puzzle] = chosen;
                    foreach (var kv in itemCandidatesByPuzzle) if (kv.Key != puzzle) kv.Value.Remove(chosen);
                }
            }
            if (requiredEscapeItemNames != null && itemsByName != null)
            {
                foreach (var reqName in requiredEscapeItemNames)
                {
                    GameObject reqItem;
                    if (!itemsByName.TryGetValue(reqName, out reqItem) || reqItem == null) continue;
                    // Escape items already pre-assigned are left to the pre-assignment placement
                    // below.
                    if (assignedByPuzzle.Values.Any(x => x == reqItem)) continue;
                    bool placedOnPuzzle = false;
                    if (rnd.NextDouble() < EscapeItemPuzzleChance && puzzleDefs != null && puzzleDefs.Count > 0)
                    {
                        // Only puzzles with an unused spawn, no pre-assignment and an
                        // allow/exclude match are eligible.
                        var available = puzzles.Where(p => p.spawnPoint != null && !usedPuzzleSpawns.Contains(p.spawnPoint) && assignedByPuzzle[p] == null && IsItemAllowedForPuzzle(reqItem, p)).ToList();
                        if (available.Count > 0)
                        {
                            var chosen = available[rnd.Next(available.Count)];
                            PlaceItemAtTransform(reqItem, chosen.spawnPoint, false);
                            usedPuzzleSpawns.Add(chosen.spawnPoint); usedItemNames.Add(reqName);
                            puzzleHasItem[chosen.puzzleName] = true; placedOnPuzzle = true;
                        }
                    }
                    // The name is marked used even when PlaceItemInFreeArea found no spot, so
                    // later passes will not place it.
                    if (!placedOnPuzzle) { PlaceItemInFreeArea(reqItem); usedItemNames.Add(reqName); }
                }
            }
            foreach (var puzzle in puzzles)
            {
                // Spawns taken by escape items are skipped, and that puzzle's pre-assignment is
                // not placed.
                if (usedPuzzleSpawns.Contains(puzzle.spawnPoint)) continue;
                GameObject assigned;
                if (!assignedByPuzzle.TryGetValue(puzzle, out assigned) || assigned == null) continue;
                var assignedData = assigned.GetComponent<ItemSeedData>();
                // An item whose name is already used is dropped from this puzzle, leaving the
                // puzzle to the next pass.
                if (usedItemNames.Contains(assignedData.itemName)) { assignedByPuzzle[puzzle] = null; continue; }
                PlaceItemAtTransform(assigned, puzzle.spawnPoint, false);
                usedPuzzleSpawns.Add(puzzle.spawnPoint); usedItemNames.Add(assignedData.itemName); puzzleHasItem[puzzle.puzzleName] = true;
            }
            foreach (var puzzle in puzzles)
            {
                if (usedPuzzleSpawns.Contains(puzzle.spawnPoint) || puzzleHasItem.GetValueOrDefault(puzzle.puzzleName)) continue;
                // First looks for unused non-category-4 items that pass the puzzle's allow/exclude
                // lists; if none do, any unused non-category-4 item is taken.
                var candidates = allItems.Where(x => x != null && x.GetComponent<ItemSeedData>() != null).Where(x => !usedItemNames.Contains(x.GetComponent<ItemSeedData>().itemName)).Where(x => IsItemAllowedForPuzzle(x, puzzle)).Where(x => x.GetComponent<ItemSeedData>().category != 4).ToList();
                if (candidates.Count == 0) candidates = allItems.Where(x => x != null && x.GetComponent<ItemSeedData>() != null).Where(x => !usedItemNames.Contains(x.GetComponent<ItemSeedData>().itemName)).Where(x => x.GetComponent<ItemSeedData>().category != 4).ToList();
                if (candidates.Count > 0)
                {
                    var chosen = candidates[rnd.Next(candidates.Count)];
                    var chosenData = chosen.GetComponent<ItemSeedData>();
                    PlaceItemAtTransform(chosen, puzzle.spawnPoint, false);
                    usedPuzzleSpawns.Add(puzzle.spawnPoint); usedItemNames.Add(chosenData.itemName); puzzleHasItem[puzzle.puzzleName] = true;
                }
            }
            if (spawnAreas != null && itemsByName != null)
            {
                foreach (var area in spawnAreas)
                {
                    GameObject mandatoryItem;
                    if (area != null && !string.IsNullOrEmpty(area.mandatoryItemName) && itemsByName.TryGetValue(area.mandatoryItemName, out mandatoryItem))
                    {
                        // Placed in its own area even past maxItems or the area's name list,
                        // unless the name was already used earlier in the attempt.
                        if (mandatoryItem != null && !usedItemNames.Contains(area.mandatoryItemName)) { PlaceItemInSpecificFreeArea(mandatoryItem, area); usedItemNames.Add(area.mandatoryItemName); }
                    }
                }
            }
            if (fillAllFreeSpawns && allItems != null)
            {
                // The leftovers are shuffled so spot order does not follow allItems order; items
                // that find no room keep their restored position.
                var remainingItems = allItems.Where(x => x != null && x.GetComponent<ItemSeedData>() != null).Where(x => !usedItemNames.Contains(x.GetComponent<ItemSeedData>().itemName)).ToList();
                Shuffle(remainingItems);
                foreach (var item in remainingItems) PlaceItemInFreeArea(item);
            }
            foreach (var kv in puzzleHasItem) Debug.Log($"{kv.Key}: {kv.Value}");
            // The attempt succeeds only with no cycle and a passing reachability check. After 50
            // failures, the last attempt's layout stays in the scene.
            if (!DetectCircularDependencies())
                if (ValidatePuzzleDependencies()) success = true;
        }
    }
}
