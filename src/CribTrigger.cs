/*
 * Runs the crib event. When an object whose item data is named "Teddy" enters the trigger, the
 * active enemies are moved to fixed points and the teddy fades out. A Slendrina figure and a set
 * of hat renderers then fade in and out on a timer. Update does all of the fading: it reads the
 * flags that OnTriggerEnter and the two coroutines switch, and it steps the stored alphas by frame
 * time. The teddy and Slendrina fades write to shared materials, while the hats use per-renderer
 * instances that Start must create before any hat fade.
 */
using UnityEngine;
using System.Collections;
public class CribTrigger : MonoBehaviour
{
    public Material TeddyM;
    public Material SlendrinaBodyM;
    public Material SlendrinaHairM;
    public Color StartSlendrinaBody, StartSlendrinaHair, StartTeddy;
    public GameObject Slendrina, GlowEffect;
    public bool TeddyFade;
    public float SpeedFadeSlendrina = 0.5f, SpeedFadeSlendrinaH = 0.2f;
    public bool SlendrinaFades;
    public ParticleSystem SlendrinaEvaporate;
    public ParticleSystem Smoke;
    public GameObject TeddyObj;
    public GameObject Granny, Grandpa;
    public Transform Pos1, Pos2;
    public Transform PlayerP;
    public UnityEngine.UI.Image WhiteScreen;
    public float AlphaWhite;
    public bool FadeWhiteScreenIn;
    public Animation SlendrinaAnim;
    public GameObject ScreamAudio;
    public GameObject EnemyHouse;
    public GameObject ItemDropPoint;
    public Animation ShakeAnim;
    public Renderer[] RS;
    public bool FadeTheHats;
    public float FadeHatSpeed = 2f;
    Material[] mats;
    float alpha;
    public bool HatAvailable;
    void Start()
    {
        // Cleared here and set to 1 only at the end of SlendrinaTimer, so it reads 1 only after a
        // full run since this component started.
        PlayerPrefs.SetInt("Teddied", 0);
        // The teddy starts opaque on an unlit shader; OnTriggerEnter swaps in a transparent shader
        // before the fade begins, and StartTeddy is the working colour that Update fades.
        TeddyM.shader = Shader.Find("Particles/Standard Unlit");
        TeddyM.color = new Color (0.5943396f, 0.5943396f, 0.5943396f, 1f);
        StartTeddy = TeddyM.color;

        mats = new Material[RS.Length];
        for (int i = 0; i < RS.Length; i++)
        {
            // Empty slots stay null in mats, and ApplyAlpha skips them.
            if (RS[i] == null) continue;
            mats[i] = RS[i].material;     // instance material
            SetMaterialToFadeMode(mats[i]); // make it capable of transparency
        }
    }
    void Update()
    {
        // The materials get the alphas computed on the previous frame, and the values are stepped
        // below, so what is shown lags one frame behind.
        TeddyM.color = StartTeddy;
        SlendrinaBodyM.color = StartSlendrinaBody;
        SlendrinaHairM.color = StartSlendrinaHair;
        // With SlendrinaFades false, both alphas sink every frame; at the default 0.5 per second,
        // the body goes from 1 to 0 in 2 seconds.
        if (!SlendrinaFades)
        {
            StartSlendrinaBody.a -= Time.deltaTime * SpeedFadeSlendrina;
            StartSlendrinaHair.a -= Time.deltaTime * SpeedFadeSlendrinaH;
        }
        else
        {
            StartSlendrinaBody.a += Time.deltaTime * SpeedFadeSlendrina;
            // Hair rises only while it is under 0.388235, so it stops near that value, at most one
            // frame's step above it.
            if (StartSlendrinaHair.a < 0.388235f)
            {
                StartSlendrinaHair.a += Time.deltaTime * SpeedFadeSlendrinaH;
            }
        }
        if (TeddyFade)
        {
            // At 0.5 per second the teddy goes from 1 to 0 in 2 seconds, the same 2 seconds that
            // SlendrinaTimer waits before destroying it.
            StartTeddy.a -= Time.deltaTime * 0.5f;
        }
        // Clamping keeps the idle fade-out branches from pushing alphas below 0, so a later
        // fade-in starts visibly at once.
        StartTeddy.a = Mathf.Clamp01(StartTeddy.a);
        StartSlendrinaBody.a = Mathf.Clamp01(StartSlendrinaBody.a);
        StartSlendrinaHair.a = Mathf.Clamp01(StartSlendrinaHair.a);

        if (Slendrina.activeSelf)
        {
            Vector3 lookPos = PlayerP.position;
            // The target uses Slendrina's own height, so she turns only around the vertical axis.
            Slendrina.transform.LookAt(new Vector3(lookPos.x, Slendrina.transform.position.y, lookPos.z));
        }
        Color c = WhiteScreen.color;
        WhiteScreen.color = new Color(c.r, c.g, c.b, AlphaWhite);
        if (!FadeWhiteScreenIn)
        {
            // Fading out at 0.2 per second takes 5 seconds from 1; the value is not clamped, so it
            // may end slightly below 0.
            if (AlphaWhite > 0)
            {
                AlphaWhite -= Time.deltaTime * 0.2f;
            }
        }
        else
        {
            // Fading in at 1.5 per second stops once the value passes 1.1, about 0.73 seconds
            // after starting from 0.
            if (AlphaWhite <= 1.1f)
            {
                AlphaWhite += Time.deltaTime * 1.5f;
            }
        }

        // The hat alpha stays frozen until SlendrinaTimer sets HatAvailable.
        if (!HatAvailable) return;
        // At the default speed of 2, MoveTowards takes alpha from 0 to 1 in 0.5 seconds and never
        // overshoots the target.
        alpha = Mathf.MoveTowards(alpha, FadeTheHats ? 1f : 0f, Time.deltaTime * FadeHatSpeed);
        ApplyAlpha();
    }
    void OnTriggerEnter(Collider other)
    {
        ItemSeedData ItemData = other.gameObject.GetComponent<ItemSeedData>();
        // Other objects are ignored, and so is a teddy whose item data has already been removed.
        if (!ItemData || ItemData.itemName != "Teddy") return;
        // Removing the item data makes any later entry by the same object fail the check above, so
        // the event runs once per teddy.
        Destroy(other.gameObject.GetComponent<ItemSeedData>());
        GlowEffect.SetActive(true);
        if (Granny.activeSelf)
        {
            AI_Granny GrannyManager = Granny.GetComponent<AI_Granny>();
            // The agent is off while the position is set, so the transform can be moved directly;
            // turning it back on places the enemy at the new point.
            GrannyManager.Agent.enabled = false;
            Granny.transform.position = Pos1.position;
            GrannyManager.Agent.enabled = true;
            if(GrannyManager.IsChasing)
            {
               // The vision timer is set to 100 only for an enemy that is chasing.
               GrannyManager.EnemyVision.TimerStopVision = 100f;
            }
        }
        if (Grandpa.activeSelf)
        {
            AI_Grandpa GrandpaManager = Grandpa.GetComponent<AI_Grandpa>();
            GrandpaManager.Agent.enabled = false;
            Grandpa.transform.position = Pos2.position;
            GrandpaManager.Agent.enabled = true;
            if(GrandpaManager.IsChasing)
            {
               GrandpaManager.EnemyVision.TimerStopVision = 100f;
            }
        }
        // The transparent shader reads the colour's alpha, which the teddy fade in Update needs.
        TeddyM.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
        TeddyFade = true;
        // TeddyObj is assigned after the coroutine starts, which works because the coroutine waits
        // 2 seconds before it first uses TeddyObj.
        StartCoroutine(SlendrinaTimer());
        TeddyObj = other.gameObject;
        if (TeddyObj.GetComponent<Outline>() != null)
        {
            Destroy(TeddyObj.GetComponent<Outline>());
        }
        if (PlayerPrefs.GetInt("SlendrinaEnemy") == 1)
        {
            EnemyHouse.SetActive(false);
            if (ShakeAnim.IsPlaying("LookAtSlendrina")) ShakeAnim.Play("IdleShake");
            // Runs alongside SlendrinaTimer and writes the same flags. At 8.5 seconds it starts
            // Slendrina's fade-out, earlier than SlendrinaTimer would at 12 seconds, and at 9.5
            // seconds it switches her collider off.
            StartCoroutine(SlendrinaBegoneEnemy());
        }
        // The steps below apply only when the flashlight preference is 1 and the teddy carries
        // FlashlightLogic.
        if (PlayerPrefs.GetInt("FlashLightIsOn") != 1) return;
        FlashlightLogic flashlight = other.gameObject.GetComponent<FlashlightLogic>();
        if (!flashlight) return;
        flashlight.enabled = false;
        Renderer rend = other.gameObject.GetComponent<Renderer>();
        // The shared TeddyM now drives this renderer, so it fades along with the teddy.
        if (rend) rend.sharedMaterial = TeddyM;
    }
    IEnumerator SlendrinaTimer()
    {
        // Timeline from the trigger: at 2 s the teddy is gone and the fade-in starts, at 12 s the
        // smoke stops and the fade-out starts, at 14 s the collider goes off, and at 18 s
        // Slendrina is hidden.
        yield return new WaitForSeconds(2f);
        Destroy(TeddyObj);
        Slendrina.SetActive(true);
        SlendrinaFades = true;
        HatAvailable = true;
        FadeTheHats = true;
        PlayerPrefs.SetInt("SlendrinaUnlock", 1);
        yield return new WaitForSeconds(10f);
        Smoke.Stop();
        SlendrinaFades = false;
        FadeTheHats = false;
        yield return new WaitForSeconds(2f);
        Collider SlenCollider = Slendrina.GetComponent<Collider>();
        // Without a collider the coroutine ends here, which leaves Slendrina active and Teddied at
        // 0.
        if (!SlenCollider) yield break;
        SlenCollider.enabled = false;
        // The drop point appears only when both preferences are 1.
        if (PlayerPrefs.GetInt("SlendrinaEnemy") == 1 && PlayerPrefs.GetInt("FlashL") == 1)
        {
            ItemDropPoint.SetActive(true);
        }
        yield return new WaitForSeconds(4f);
        Slendrina.SetActive(false);
        PlayerPrefs.SetInt("Teddied", 1);
    }
    IEnumerator SlendrinaBegoneEnemy()
    {
        yield return new WaitForSeconds(7f);
        yield return new WaitForSeconds(1.5f);
        SlendrinaFades = false;
        FadeTheHats = false;
        yield return new WaitForSeconds(1f);
        Collider SlenCollider = Slendrina ? Slendrina.GetComponent<Collider>() : null;
        if (SlenCollider) SlenCollider.enabled = false;
    }
    public void ApplyAlpha()
    {
        // Every hat material gets the same alpha; the colour channels keep their values.
        foreach (var m in mats)
        {
            if (m == null) continue;
            var c = m.color;
            c.a = alpha;
            m.color = c; // writes main color with new alpha
        }
    }
    // Set up a material for transparent rendering (without recreating it)
    public void SetMaterialToFadeMode(Material m)
    {
        m.SetFloat("_Mode", 2f);                          // Fade
        m.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        m.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        m.SetInt("_ZWrite", 0);
        m.DisableKeyword("_ALPHATEST_ON");
        m.EnableKeyword("_ALPHABLEND_ON");
        m.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        m.renderQueue = 3000; // Transparent
    }
}
