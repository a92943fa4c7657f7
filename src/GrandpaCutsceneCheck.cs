using UnityEngine;

public class GrandpaCutsceneCheck:MonoBehaviour{
    public GameObject Cane;
    public GameObject Shooty;

    private void Start(){ //Show Grandpa's chosen weapon
        // Any other value shows neither weapon.
        int Pick = PlayerPrefs.GetInt("Grandpa");
        if (Pick == 1) { Cane.SetActive(true); return; } //Cane
        if (Pick == 2) { Shooty.SetActive(true); } //Shotgun
    }
}
