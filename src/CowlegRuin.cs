/*
 * Replaces this object with its detached ruined parts, spawning the effect under them first.
 */
using UnityEngine;

public class CowlegRuin : MonoBehaviour
{
    public GameObject RuinParts, EffectRuin;
    public void RuinMeat()
    {
        RuinParts.SetActive(true);
        RuinParts.transform.parent = null;
        Instantiate(EffectRuin, RuinParts.transform);
        Destroy(gameObject);
    }
}
