/*
 * Runs a granny ragdoll: the weapon shown, the poison tint, the fade-out and the bloody bat. Start
 * gets AI_Granny through the EnemyController object and turns on the crossbow or pepper-spray copy
 * only when GrannyWP matches and the live granny's weapon is active. Update fades Skin, F1 and F2
 * once Fadin is set, tints the skin while Poisoned, and finds scene objects by name as they
 * appear. With GrannyWP 0 it moves the BatBloodyRagdoll object into Hand once. ReturnBat gives the
 * bat back to Granny-Stuff when the player is killed or when TimerGo starts the fade.
 */
using System.Collections;
using UnityEngine;

public class R_Granny : MonoBehaviour
{
    public GameObject[] ObjectsDisable;
    public Renderer Skin;
    public Renderer F1;
    public Renderer F2;
    public Color SkinC;
    public Color FC;
    public Color SkinPoisoned;
    public float TimerFade = 0.2f;
    public float TimerGone;
    public bool Fadin;
    public Texture_Changing TC;
    public bool Poisoned;
    public GameObject BatBloodyLight;
    public GameObject GrannyStuff;
    public GameObject RepositionBatPos;
    public Transform Hand;
    public Transform PositionBatBloody;
    public bool PositionBat;
    public GameObject PS;
    public GameObject EC;
    public GameObject Crossbow;
    public GameObject PepperSpray;

    void Start()
    {
        EC = GameObject.Find("EnemyController");
        StartCoroutine(TimerGo());
        AI_Granny aiGranny = EC.GetComponent<EnemyController>().Granny.GetComponent<AI_Granny>();
        int weaponType = PlayerPrefs.GetInt("GrannyWP");
        if (weaponType == 1 && aiGranny.Crossbow.activeSelf)
        {
            Crossbow.SetActive(true);
        }
        else if (weaponType == 2 && aiGranny.Spray.activeSelf)
        {
            PepperSpray.SetActive(true);
        }
    }

    void Update()
    {
        if (Fadin)
        {
            Skin.material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
            Skin.material.color = SkinC;
            F1.material.color = FC;
            F2.material.color = FC;
            // Skin and F1/F2 share TimerFade, so both alphas fall at the same rate, and the clamps
            // below keep them from going negative.
            SkinC.a -= Time.deltaTime * TimerFade;
            FC.a -= Time.deltaTime * TimerFade;
        }
        else if (Poisoned)
        {
            Skin.material.color = Color.Lerp(Skin.material.color, SkinPoisoned, Mathf.Clamp01(Time.deltaTime * 0.8f));
        }
        SkinC.a = Mathf.Clamp01(SkinC.a);
        FC.a = Mathf.Clamp01(FC.a);
        if (BatBloodyLight == null)
        {
            // The bat is looked up by name every frame until it exists, so it can appear after
            // this ragdoll.
            BatBloodyLight = GameObject.Find("BatBloodyRagdoll");
        }
        else if (!PositionBat && PlayerPrefs.GetInt("GrannyWP") == 0)
        {
            // PositionBat makes the reparenting happen only once, and the bat is snapped to the
            // pose of PositionBatBloody under Hand.
            PositionBat = true;
            BatBloodyLight.transform.parent = Hand;
            BatBloodyLight.transform.position = PositionBatBloody.position;
            BatBloodyLight.transform.rotation = PositionBatBloody.rotation;
        }
        if (GrannyStuff == null)
        {
            GrannyStuff = GameObject.Find("Granny-Stuff");
        }
        if (PS == null)
        {
            PS = GameObject.Find("PlayerManage");
        }
        if (RepositionBatPos == null)
        {
            RepositionBatPos = GameObject.Find("BatBloodyReposition");
        }
        PlayerStatus playerStatus = PS ? PS.GetComponent<PlayerStatus>() : null;
        // This runs on every frame while the player is killed, so the bat keeps being returned to
        // Granny-Stuff.
        if (playerStatus && playerStatus.Killed)
        {
            ReturnBat();
        }
    }

    void ReturnBat()
    {
        BatBloodyLight.transform.parent = GrannyStuff.transform;
        if (RepositionBatPos)
        {
            BatBloodyLight.transform.position = RepositionBatPos.transform.position;
            BatBloodyLight.transform.rotation = RepositionBatPos.transform.rotation;
        }
    }

    IEnumerator TimerGo()
    {
        yield return new WaitForSeconds(TimerGone);
        TC.enabled = false;
        Fadin = true;
        Shader shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
        Skin.material.shader = shader;
        F1.material.shader = shader;
        F2.material.shader = shader;
        Skin.material.mainTexture = null;
        F1.material.mainTexture = null;
        F2.material.mainTexture = null;
        foreach (var obj in ObjectsDisable)
        {
            obj.SetActive(false);
        }
        ReturnBat();
        // The delayed destroy only happens when the BatBloodyReposition object was found;
        // otherwise the faded ragdoll stays in the scene.
        if (RepositionBatPos)
        {
            yield return new WaitForSeconds(3f);
            Destroy(gameObject);
        }
    }
}
