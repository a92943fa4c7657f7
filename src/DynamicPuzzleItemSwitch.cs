/*
 * At start, if the "FlashLUnable" preference is 1 and a roll from 0 to 100 falls below
 * DisableChance, moves this object and OtherObjectToSwitch onto the two switch transforms. In
 * every case the component then removes itself, so the roll happens once.
 */
using UnityEngine;

public class DynamicPuzzleItemSwitch : MonoBehaviour
{
    public Transform PositionSwitch1;
    public Transform PositionSwitch2;
    public GameObject OtherObjectToSwitch;
    public float DisableChance = 50f;
    void Start()
    {
        if (PlayerPrefs.GetInt("FlashLUnable") == 1 && Random.Range(0f, 100f) < DisableChance)
        {
            this.transform.position = PositionSwitch1.position;
            this.transform.rotation = PositionSwitch1.rotation;
            OtherObjectToSwitch.transform.position = PositionSwitch2.position;
            OtherObjectToSwitch.transform.rotation = PositionSwitch2.rotation;
        }
        Destroy(GetComponent<DynamicPuzzleItemSwitch>());
    }
}
