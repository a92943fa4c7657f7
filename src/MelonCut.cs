/*
 * When an object named GuillotineBlade enters, spawns the Noice prefab here, swaps an active Melon
 * for DeadMelon, and disables CutArea; the prefab spawns even if the melon was already cut.
 */
using UnityEngine;

public class MelonCut : MonoBehaviour
{
    public GameObject Melon;
    public GameObject DeadMelon;
    public GameObject Noice;
    public GameObject CutArea;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name != "GuillotineBlade")
        {
            return;
        }
        bool IsMelon = Melon.activeSelf;
        Instantiate(Noice, transform.position, transform.rotation);
        if (IsMelon)
        {
            Melon.SetActive(false);
            DeadMelon.SetActive(true);
        }
        CutArea.SetActive(false);

    }
}
