/*
 * Runs a grandpa ragdoll from spawn to removal. Start finds the EnemyController object, shows the
 * cane or the shotgun according to the Grandpa preference, and starts TimerGo. After TimerGone
 * seconds, TimerGo switches Skin to a transparent shader, hides ObjectsDisable and sets Fadin, so
 * Update lowers SkinC's alpha each frame. Three seconds later the object is destroyed. Before the
 * fade starts, Poisoned eases the skin color toward SkinPoisoned.
 */
using System.Collections;
using UnityEngine;

public class R_Grandpa : MonoBehaviour
{
    public GameObject[] ObjectsDisable;
    public Renderer Skin;
    public Color SkinC;
    public Color SkinPoisoned;
    public float TimerFade = 0.2f;
    public float TimerGone;
    public bool Fadin;
    public Texture_Changing TC;
    public GameObject EC;
    public GameObject Cane;
    public GameObject Shotgun;
    public bool Poisoned;

    void Start()
    {
        EC = GameObject.Find("EnemyController");
        int grandpaMode = PlayerPrefs.GetInt("Grandpa");
        if (grandpaMode == 1)
        {
            Cane.SetActive(true);
        }
        else if (grandpaMode == 2 && EC.GetComponent<EnemyController>().ShotgunGrandpa.activeSelf)
        {
            Shotgun.SetActive(true);
        }
        StartCoroutine(TimerGo());
    }

    void Update()
    {
        if (Fadin)
        {
            if (Skin != null)
            {
                Skin.material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
                Skin.material.color = SkinC;
                // At the default TimerFade of 0.2, alpha drops by 0.2 per second. A fully opaque
                // skin therefore only reaches about 0.4 in the 3 seconds before the object is
                // destroyed.
                SkinC.a -= Time.deltaTime * TimerFade;
            }
        }
        else if (Poisoned)
        {
            Skin.material.color = Color.Lerp(Skin.material.color, SkinPoisoned, Mathf.Clamp01(Time.deltaTime * 0.8f));
        }
        SkinC.a = Mathf.Clamp01(SkinC.a);
    }

    IEnumerator TimerGo()
    {
        yield return new WaitForSeconds(TimerGone);
        TC.enabled = false;
        Fadin = true;
        Skin.material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
        Skin.material.mainTexture = null;
        foreach (var obj in ObjectsDisable)
        {
            if (obj == null)
                break;
            obj.SetActive(false);
            if (Shotgun != null)
            {
                Destroy(Shotgun);
            }
        }
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
