/*
 * Pages through four panels: Back and Next change CurrentList, and each frame shows the matching
 * panel, the "n / 4" label and the buttons valid at that page.
 */
using TMPro;
using UnityEngine;

public class CounterPro : MonoBehaviour
{
    public TMP_Text ListNumb;
    public float CurrentList = 1f;
    public GameObject NextB, BackB;
    public GameObject L1, L2, L3, L4;

    void Update()
    {
        int i = CurrentList == 1 ? 1 : CurrentList == 2 ? 2 : CurrentList == 3 ? 3 : CurrentList == 4 ? 4 : 0;
        // Values outside 1 to 4 leave the display as it was.
        if (i == 0) return;

        ListNumb.text = i.ToString() + " / 4";
        BackB.SetActive(i != 1);
        NextB.SetActive(i != 4);
        L1.SetActive(i == 1);
        L2.SetActive(i == 2);
        L3.SetActive(i == 3);
        L4.SetActive(i == 4);
    }

    public void Back() => CurrentList--;
    public void Next() => CurrentList++;
}
