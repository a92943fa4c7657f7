/*
 * During time in which the player can move, every maxTimerSpawnTrap seconds it destroys the
 * previous traps and spawns two hollowTrap copies at two different random spawn points.
 * currentTraps holds the live traps so the next cycle can remove them.
 */
using System.Collections.Generic;
using UnityEngine;

public class HollowTraps : MonoBehaviour
{
    public Transform[] spawnsTrap;
    public GameObject hollowTrap;
    public float timerSpawnTraps;
    public float maxTimerSpawnTrap = 60;
    public MobileFPS FPS;
    public List<GameObject> currentTraps = new List<GameObject>();

    void Update()
    {
        // The timer does not advance while FPS.AbleToMove is false, so that time is not counted.
        if (!FPS.AbleToMove)
            return;

        timerSpawnTraps += Time.deltaTime;
        if (maxTimerSpawnTrap <= timerSpawnTraps)
        {
            // The timer resets to zero, not by subtracting the interval, so any overshoot is
            // dropped.
            timerSpawnTraps = 0f;
            TrapSpawn();
        }
    }

    public void TrapSpawn()
    {
        foreach (GameObject trap in currentTraps)
        {
            // Traps already destroyed elsewhere compare equal to null in Unity and are skipped.
            if (trap != null)
                Destroy(trap);
        }
        currentTraps.Clear();

        int FirstSpawnIndex = UnityEngine.Random.Range(0, spawnsTrap.Length);
        int SecondSpawnIndex = UnityEngine.Random.Range(0, spawnsTrap.Length);

        // Redraws until the indices differ, so spawnsTrap needs at least two entries; with three,
        // each draw repeats with chance one in three.
        while (SecondSpawnIndex == FirstSpawnIndex)
        {
            SecondSpawnIndex = UnityEngine.Random.Range(0, spawnsTrap.Length);
        }

        currentTraps.Add(Instantiate(hollowTrap, spawnsTrap[FirstSpawnIndex].position, spawnsTrap[FirstSpawnIndex].rotation));
        currentTraps.Add(Instantiate(hollowTrap, spawnsTrap[SecondSpawnIndex].position, spawnsTrap[SecondSpawnIndex].rotation));
    }
}
