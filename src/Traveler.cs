/*
 * Runs a scripted scene and returns to the menu. Start hides the cursor and fades out a black
 * overlay. The public methods each trigger one step: an animation, activating or attacking with
 * the granny, the blood screen, and a fade back to black or a scene change. Update keeps applying
 * the Slendrina alpha values and lets Escape quit at any time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Traveler : MonoBehaviour
{
    public ForestCutscene FC;
    public GameObject Scream;
    public Animation GrannyBat;
    public Animation GrandpaAnim;
    public GameObject BloodScreen;
    public Image Black;

    public Renderer Slendrina;
    public Renderer SlendrinaHair;

    public float Alpha_Slendrina;
    public float Alpha_Hair;

    public bool SlendrinaFade;

    void Start()
    {
        Cursor.visible = false;
        StartCoroutine(TimerBlackFade());
    }

    void Update()
    {
        // The colors are rebuilt every frame from the alpha fields, so changing those fields is
        // the only way to fade her in.
        Slendrina.material.color = new Color(0.6226f, 0.6226f, 0.6226f, Alpha_Slendrina);
        SlendrinaHair.material.color = new Color(0, 0, 0, Alpha_Hair);
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
        if (SlendrinaFade)
        {
            // Her body alpha rises at 1.2 per second with no cap, while the hair stops rising once
            // it passes 0.4.
            Alpha_Slendrina += Time.deltaTime * 1.2f;
            if(Alpha_Hair < 0.4f)
            {
                Alpha_Hair += Time.deltaTime * 0.4f;
            }
        }
    }

    IEnumerator TimerBlackFade()
    {
        // The overlay stays black for 1 s and then takes 2.5 s to turn transparent.
        yield return new WaitForSeconds(1f);
        Black.CrossFadeAlpha(0, 2.5f, false);
    }

    public void SlendrinaExpose()
    {
        GrandpaAnim.Play("GrandpaEntersHouse");
        SlendrinaFade = true;
    }

    public void GrannyActivates()
    {
        // This activates the parent of the animated granny, which shows the whole rig rather than
        // just the animated part.
        GrannyBat.gameObject.transform.parent.gameObject.SetActive(true);
    }
    
    public void GrannyAttacks()
    {
        Scream.SetActive(true);
        GrannyBat.CrossFade("Granny_Attack");
    }

    public void BloodScreenHappens()
    {
        BloodScreen.SetActive(true);
    }

    public void FadeAway()
    {
        Black.CrossFadeAlpha(1, 0.5f, false);
    }

    public void SceneMoveOut()
    {
        SceneManager.LoadScene("Menu");
    }
}
