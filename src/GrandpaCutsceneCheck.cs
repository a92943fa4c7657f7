/*
 * Shows the cane or the shotgun prop to match the saved Grandpa choice. Any other value shows
 * neither.
 */
using UnityEngine;

public class GrandpaCutsceneCheck:MonoBehaviour{
    public GameObject Cane;
    public GameObject Shooty;

    private void Start(){ //Show Grandpa's chosen weapon
        int weapon = PlayerPrefs.GetInt("Grandpa");
        if (weapon == 1) { Cane.SetActive(true); return; } //Cane
        if (weapon == 2) { Shooty.SetActive(true); } //Shotgun
    }
}
