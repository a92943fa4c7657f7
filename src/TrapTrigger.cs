/*
 * Spawns five trap copies at fixed points when the player enters the trigger, then disables itself
 * for 100 s.
 */
using System.Collections;
using UnityEngine;

public class TrapTrigger : MonoBehaviour
{
    public GameObject Trap;
    public GameObject TrapNM;

    public Transform SP1;
    public Transform SP2;
    public Transform SP3;
    public Transform SP4;
    public Transform SP5;

    public bool Enabled = true;
    void OnTriggerEnter(Collider o)
    {
        if (!o.gameObject.CompareTag("Player") || !Enabled)
        {
            return;
        }
        GameObject trapPrefab;
        // A "Textures" setting of 1 selects the alternate prefab; any other value, including a
        // missing key, uses the default one.
        trapPrefab = PlayerPrefs.GetInt("Textures") == 1 ? TrapNM : Trap;
        Transform[] spawnPoints = { SP1, SP2, SP3, SP4, SP5 };
        foreach (Transform pos in spawnPoints)
        {
            Instantiate(trapPrefab, pos.position, pos.rotation);
        }
        // The disable comes before the coroutine starts, so touches during the 100 s wait spawn
        // nothing.
        Enabled = false;
        StartCoroutine(TimerEnable());
    }

    IEnumerator TimerEnable()
    {
        yield return new WaitForSeconds(100f);
        Enabled = true;
    }
}
