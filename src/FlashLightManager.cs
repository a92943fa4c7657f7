/*
 * Switches the scene into a flashlight lighting mode at start, but only when the saved
 * "FlashLightIsOn" preference is 1. In that mode it clears the baked lightmaps, can replace
 * ambient lighting with a flat color and turn off reflection probes, and then enables the
 * flashlight objects. It also gives the SMRGranny renderers the SwitchRealTimeGranny material and
 * puts the HD meshes on the car parts. SetUpFlashLightMode is called from Start and can also be
 * called on its own. DisableFlashlightStatus throws a copy of the flashlight and later restores
 * the table flashlight through a coroutine.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class FlashLightManager : MonoBehaviour
{
    public bool FlashLightIsActive;
    public GameObject[] AllFlashLights;
    public GameObject TableFlashlight;
    public GameObject InHandFlashLight;
    public bool OverrideAmbient = true;
    public Color AmbColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public float AmbIntensity = 1f;
    public bool DisReflectProbes;

    public Renderer[] SMRGranny;
    public Material SwitchRealTimeGranny;
    public GameObject FlashlightPrefab;
    public Transform DropPoint;
    public MeshFilter CarModel;
    public MeshFilter CarTrunk;
    public MeshFilter CarTailgate;
    public Mesh CarModelHD;
    public Mesh CarTrunkHD;
    public Mesh CarTailgateHD;

    private void Start()
    {
        // Any other stored value, including 0 when the key is missing, leaves the scene lighting
        // untouched and skips all of the setup below.
        if (PlayerPrefs.GetInt("FlashLightIsOn") != 1) return;

        // Override the static lightmap atlas so nothing from it bleeds through.
        LightmapSettings.lightmaps = new LightmapData[0];
        // Refreshes the environment lighting once the lightmap array is empty.
        DynamicGI.UpdateEnvironment();

        if (OverrideAmbient)
        {
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientLight = AmbColor;
            RenderSettings.ambientIntensity = AmbIntensity;
            // A spherical harmonics probe carrying the same color times the intensity is assigned
            // as well, so objects lit by the ambient probe get the same flat light; with the
            // defaults (0.5 grey, intensity 1) the probe holds 0.5 grey.
            SphericalHarmonicsL2 sh = new SphericalHarmonicsL2();
            sh.AddAmbientLight(AmbColor * AmbIntensity);
            RenderSettings.ambientProbe = sh;
            // A second refresh applies the new ambient settings.
            DynamicGI.UpdateEnvironment();
        }

        if (DisReflectProbes)
        {
            // Collects the active ReflectionProbes unsorted, since every one found is simply
            // disabled.
            ReflectionProbe[] probes = FindObjectsByType<ReflectionProbe>(FindObjectsSortMode.None);
            for (int i = 0; i < probes.Length; i++)
                probes[i].enabled = false;
        }

        // Runs after the lighting changes: it activates the table flashlight and every listed
        // flashlight, and hides the in-hand one.
        SetUpFlashLightMode();

        // Granny materials
        if (SMRGranny != null)
        {
            for (int i = 0; i < SMRGranny.Length; i++)
            {
                if (SMRGranny[i] != null)
                    SMRGranny[i].sharedMaterial = SwitchRealTimeGranny;
            }
        }

        // Car meshes — restore full detail
        if (CarModel  != null) CarModel.mesh  = CarModelHD;
        if (CarTrunk  != null) CarTrunk.mesh  = CarTrunkHD;
        if (CarTailgate != null) CarTailgate.mesh = CarTailgateHD;
    }

    /// <summary>
    /// Hides the held flashlight. If both the prefab and DropPoint are set, it spawns a copy there
    /// and pushes it along its own forward axis with an impulse of 6. Without either of them,
    /// nothing is spawned and the table flashlight is not brought back.
    /// </summary>
    public void DisableFlashlightStatus()
    {
        if (InHandFlashLight != null)
            InHandFlashLight.SetActive(false);

        if (FlashlightPrefab != null && DropPoint != null)
        {
            GameObject flash = Instantiate(FlashlightPrefab, DropPoint.position, DropPoint.rotation);
            Rigidbody rb = flash.GetComponent<Rigidbody>();
            if (rb != null)
                rb.AddForce(flash.transform.forward * 6f, ForceMode.Impulse);

            StartCoroutine(WaitingFlashBackOnTable());
        }
    }

    /// <summary>
    /// Waits 5.5 seconds of scaled game time, then reactivates the table flashlight; the thrown
    /// copy stays in the scene.
    /// </summary>
    System.Collections.IEnumerator WaitingFlashBackOnTable()
    {
        yield return new WaitForSeconds(5.5f);
        if (TableFlashlight != null)
            TableFlashlight.SetActive(true);
    }

    /// <summary>
    /// Sets FlashLightIsActive, shows the table flashlight and each non-null entry of
    /// AllFlashLights, and hides the in-hand flashlight.
    /// </summary>
    public void SetUpFlashLightMode()
    {
        FlashLightIsActive = true;
        if (TableFlashlight != null)
            TableFlashlight.SetActive(true);
        if (InHandFlashLight != null)
            InHandFlashLight.SetActive(false);
        if (AllFlashLights != null)
        {
            for (int i = 0; i < AllFlashLights.Length; i++)
            {
                if (AllFlashLights[i] != null)
                    AllFlashLights[i].SetActive(true);
            }
        }
    }
}
