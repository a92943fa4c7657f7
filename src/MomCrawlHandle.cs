/*
 * DetachKey unparents SpiderKey and hides it unless the CURVERSION pref is 8; MomOFF hides
 * MomDisable and clears EnemyController.PutDownMom.
 */
using UnityEngine;
using UnityEngine.AI;

public class MomCrawlHandle : MonoBehaviour
{
    public GameObject SpiderKey;
    public GameObject MomDisable;
    public EnemyController EnemyController;
    public void DetachKey()
    {
        if (PlayerPrefs.GetInt("CURVERSION") != 8)
        SpiderKey.SetActive(false);
        // Unparenting happens whatever CURVERSION holds.
        SpiderKey.transform.parent = null;
    }
    public void MomOFF()
    {
        MomDisable.SetActive(false);
        EnemyController.PutDownMom = false;
    }
}
