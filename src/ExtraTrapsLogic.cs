using UnityEngine;
using System.Collections;

public class ExtraTrapsLogic : MonoBehaviour
{
    public GameObject Robot;
    public GameObject Traps;
    public AnimatedStuff LockerGarage;

    public PickRay PickRay;

    public MeshCollider MCPlayHouse;

    public GameObject SpiderCellarTrigger;

    public GameObject CanScrew;
    public GameObject Screwdriver;

    public GameObject PlayHouseBackHideOut;
    public GameObject BarrelsHideOut;

    public GameObject[] ItemSoundTriggers;

    public GasExplosion GECoffin1;
    public GasExplosion GECoffin2;

    public GameObject MomPlace;

    /// <summary>
    /// Applies the harder setup once at scene start, but only when the GlitchesAndShit pref is
    /// exactly 1. A missing key reads as 0 and leaves the scene as built. The extra traps come
    /// 22 s in, with the MoreTraps pref.
    /// </summary>
    void Start()
    {
        StartCoroutine(StartFunction());

        PlayerPrefs.GetInt("MoreTraps");

        int glitchMode = PlayerPrefs.GetInt("GlitchesAndShit");

        if (glitchMode == 1)
        {
            PickRay.RaycastCheckItemDis = 0;

            SpiderCellarTrigger.SetActive(true);

            MCPlayHouse.enabled = false;

            LockerGarage.IfLockKyl = false;

            PlayHouseBackHideOut.SetActive(false);
            BarrelsHideOut.SetActive(false);

            // Swaps layers so the Screwdriver, rather than CanScrew, sits on the Item layer.
            CanScrew.layer = LayerMask.NameToLayer("Default");
            Screwdriver.layer = LayerMask.NameToLayer("Item");

            GECoffin1.RadiusImpact = 4;
            GECoffin2.RadiusImpact = 4;

            MomPlace.tag = "golv";
            
            // The loop stops at the first null entry, so only the entries before it are disabled.
            foreach (var SoundItem in ItemSoundTriggers)
            {
                if (SoundItem == null)
                {
                    break;
                }

                SoundItem.SetActive(false);
            }
        }
    }

    IEnumerator StartFunction()
    {
        yield return new WaitForSeconds(22);

        // The Extra Traps option turns the extra traps on.
        if (PlayerPrefs.GetInt("MoreTraps") == 1) Traps.SetActive(true);
    }
}
