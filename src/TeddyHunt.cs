/*
 * Drives the hunt state for the Granny, the Grandpa and the spider mom. Each frame it fades a
 * looping audio source in or out according to SupposedToFade. While the TeddyH object is active,
 * or an AlwaysAngry flag is set, it makes the enemies angry and turns their eye colors red. When
 * that ends, a 5 s countdown calms them again. A calmed enemy that cannot currently see the player
 * also drops its chase.
 */
using UnityEngine;

public class TeddyHunt : MonoBehaviour
{
    public AudioSource audioSource;
    public bool fading;
    public float fadeSpeed = 0.5f;
    public bool SupposedToFade;

    public bool NeedPlay = true;

    public float TimerGone;
    public bool AlreadyHunted;

    public GameObject TeddyH;

    public bool AlwaysAngry1;
    public bool AlwaysAngry2;
    public AI_MomSpider AI_Mom;

    public Renderer GrannyEyeM;
    public Renderer GrandpaEyeM;
    public AI_Granny Granny;
    public AI_Grandpa Grandpa;

    public Color GrannyEyesNormal;
    public Color GrannyEyesAngry;
    public Color GrandpaEyesNormal;
    public Color GrandpaEyesAngry;
    public Color GrannyEyesSetDark;
    public Color GrandpaEyesSetDark;

    void Start()
    {
        audioSource.loop = true;
        audioSource.volume = 0.0f;
        int Difficulty;
        Difficulty = PlayerPrefs.GetInt("Diff");
        // Difficulties 3 to 5 replace the calm eye colors with the darker set, and that set is
        // also used when a hunt ends.
        if (Difficulty == 3 || Difficulty == 4 || Difficulty == 5)
        {
            GrannyEyesNormal = GrannyEyesSetDark;
            GrandpaEyesNormal = GrandpaEyesSetDark;
        }
        GrannyEyeM.material.color = GrannyEyesNormal;
        GrandpaEyeM.material.color = GrandpaEyesNormal;
    }

    public void StopAll()
    {
        SupposedToFade = false;
    }

    /// <summary>
    /// Setting TimerGone to 5 while clearing AlreadyHunted makes the next Update pass the calm-down
    /// check at once, provided TeddyH and the AlwaysAngry flags are off.
    /// </summary>
    public void StopEnding()
    {
        SupposedToFade = false;
        AlreadyHunted = false;
        TimerGone = 5f;
        TeddyH.SetActive(false);
    }

    void Update()
    {
        if (!SupposedToFade)
        {
            // The volume keeps dropping each frame and bottoms out at zero, and only then does the
            // Stop call below fire.
            audioSource.volume -= (fadeSpeed * Time.deltaTime);
            if (NeedPlay)
            {
                if (audioSource.isPlaying)
                {
                    if (audioSource.volume == 0)
                    {
                        audioSource.Stop();
                    }
                }
            }
        }        
        else
        {
                // At the default speed of 0.5, fading from silence to the 0.7 ceiling takes about
                // 1.4 s.
                if (audioSource.volume < 0.7f)
                {
                    audioSource.volume += (fadeSpeed * Time.deltaTime);
                }
            if (NeedPlay)
            {
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }            
        }
        // The AlwaysAngry flags win over TeddyH and keep TimerGone at zero, so no calm-down can
        // happen while either flag is set.
        if (AlwaysAngry1 || AlwaysAngry2)
        {
            SupposedToFade = true;
            AlreadyHunted = true;
            if (AlwaysAngry1)
            {
                Granny.IsAngry = true;
                GrannyEyeM.material.color = GrannyEyesAngry;
            }
            if (AlwaysAngry2)
            {
                GrandpaEyeM.material.color = GrandpaEyesAngry;
                Grandpa.IsAngry = true;
            }
            TimerGone = 0f;
        }
        else if (TeddyH.activeSelf)
        {
            // Unlike the AlwaysAngry path, this angers both enemies and also the spider mom when
            // she is active.
            SupposedToFade = true;
            AlreadyHunted = true;
            GrannyEyeM.material.color = GrannyEyesAngry;
            GrandpaEyeM.material.color = GrandpaEyesAngry;
            Granny.IsAngry = true;
            Grandpa.IsAngry = true;
            if (AI_Mom.gameObject.activeSelf)
            {
                AI_Mom.IsAngry = true;
            }
            TimerGone = 0f;
        }
        else
        {
            // The countdown only runs after a hunt has happened, so an idle state never triggers
            // the reset block.
            if (AlreadyHunted)
            {
                TimerGone += Time.deltaTime;
            }
            if (TimerGone >= 5)
            {
                TimerGone = 0f;
                if (AI_Mom.gameObject.activeSelf)
                {
                    AI_Mom.IsAngry = false;
                    if (!AI_Mom.Eyes.Seeing)
                    {
                        AI_Mom.StopChase();
                    }
                }
                Granny.IsAngry = false;
                if (!Granny.EnemyVision.Seeing)
                {
                    Granny.StopChase();
                }
                Grandpa.IsAngry = false;
                if (!Grandpa.EnemyVision.Seeing)
                {
                    Grandpa.StopChase();
                }
                GrannyEyeM.material.color = GrannyEyesNormal;
                GrandpaEyeM.material.color = GrandpaEyesNormal;
                SupposedToFade = false;                    
                AlreadyHunted = false;
            }
        }
    }
}
