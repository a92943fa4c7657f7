/*
 * Pages through four panels with Back and Next, updating the label, buttons and visible panel each
 * frame. It also hides every DisableOnInventory object while Inventory is active.
 */
using TMPro;
using UnityEngine;

public class CounterShop : MonoBehaviour
{
    public TMP_Text ListNumb;
    public float CurrentList = 1f;
    public GameObject NextB, BackB;
    public GameObject L1, L2, L3, L4;
    public GameObject Inventory;
    public GameObject[] DisableOnInventory;

    void Update()
    {
        int i = CurrentList == 1 ? 1 : CurrentList == 2 ? 2 : CurrentList == 3 ? 3 : CurrentList == 4 ? 4 : 0;
        // Out-of-range page values skip the panel update, but the inventory check below still
        // runs.
        if (i != 0)
        {
            ListNumb.text = i.ToString() + " / 4";
            BackB.SetActive(i != 1);
            NextB.SetActive(i != 4);
            L1.SetActive(i == 1);
            L2.SetActive(i == 2);
            L3.SetActive(i == 3);
            L4.SetActive(i == 4);
        }

        bool open = Inventory.activeSelf;
        if (DisableOnInventory != null)
        {
            foreach (GameObject go in DisableOnInventory)
                go.SetActive(!open);
        }
    }

    public void Back() => CurrentList--;
    public void Next() => CurrentList++;
}
