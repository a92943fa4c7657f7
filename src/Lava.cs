/*
 * Runs a cycle of lava rises. While lowered, a timer runs (paused while SC.Entered_SC is true),
 * shows a warning at 15 s, and at riseTimerMax switches to risen and advances pointsReached by one
 * stage. While risen, the lava climbs toward the height for its stage. After unriseTimerMax it is
 * lowered again, and after stage 5 it sinks back to lavaPoint_1 and the stages restart. Each frame
 * it also places lavaBody, fades lavaScreen, spawns radioTF when a weapon hand first appears, and
 * resets while bedCam is active.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Lava : MonoBehaviour
{
    public Transform lavaBody;
    public TextManager lavaText;
    public AudioSource lavaAudios;
    public PlayerStatus PS;
    /// <summary>
    /// Local Y of lavaBody, written every frame; it changes only while climbing in the risen phase
    /// or descending after the top stage.
    /// </summary>
    public float lavaVerticalHeight;
    public float lavaPoint_1;
    public float lavaPoint_2;
    public float lavaPoint_3;
    public float lavaPoint_4;
    public float lavaPoint_5;
    public float lavaPoint_6;
    public float lavaRiseSpeed = 2.5f;
    /// <summary>
    /// Stage count from 0 to 5, stored as a float but compared as a whole number.
    /// </summary>
    public float pointsReached;
    public float riseTimer;
    public float riseTimerMax;
    public float unriseTimerMax;
    public bool risen;
    public bool didTop;
    public bool warned;
    public AudioClip burstLava;
    public AudioClip lavaComeUp;
    public AudioClip lavaMaxSound;
    public ParticleSystem particleLavaBurst;
    public Image lavaScreen;
    public bool pickedCrossBow;
    public bool pickedShotgun;
    public bool pickedPepperSpray;
    public bool pickedFreeze;
    public bool pickedDoubleShotgun;
    public GameObject crossbowHand;
    public GameObject shotgunHand;
    public GameObject pepperHand;
    public GameObject freezeHand;
    public GameObject doubleHand;
    public GameObject radioTF;
    public GameObject bedCam;
    public TMP_Text[] texts;
    public Image[] uiEl;
    public Enter_SC SC;

    private void Start()
    {
        int Difficulty = PlayerPrefs.GetInt("Diff");
        // Every listed text and image gets the same orange tint.
        foreach(TMP_Text t in texts) { t.color = new Color(1f, 0.5134416f, 0f, 1f); }
        foreach(Image i in uiEl) { i.color = new Color(1f, 0.5134416f, 0f, 1f); }
        // Diff values outside 0 to 5 keep the default rise speed of 2.5.
        switch(Difficulty)
        {
            case 0:
            {
                lavaRiseSpeed = 1.15f;
                break;
            }
            case 1:
            {
                lavaRiseSpeed = 1.4f;
                break;
            }
            case 2:
            {
                lavaRiseSpeed = 1.6f;
                break;
            }
            case 3:
            {
                lavaRiseSpeed = 1.75f;
                break;
            }
            case 4:
            {
                lavaRiseSpeed = 1.95f;
                break;
            }
            case 5:
            {
                lavaRiseSpeed = 2.2f;
                break;
            }
        }
    }

    private void Update()
    {
        AudioSource _audio = GetComponent<AudioSource>();
        if(!risen)
        {
            // While SC.Entered_SC is true the timer holds, delaying the next rise.
            if(SC.Entered_SC == false)
            {
                riseTimer += Time.deltaTime;
            }
            // warned limits the warning to once per lowered phase; it is cleared when a rise
            // starts and when the lava lowers.
            if(15f <= riseTimer && !warned)
            {
                warned = true;
                if(lavaText)
                {
                    lavaText.GetComponent<TMP_Text>().text = "The <u>lava</u> is <b>rising</b> soon...";
                }
                lavaText.Add();
                lavaText.gameObject.SetActive(true);
            }
            if(riseTimerMax <= riseTimer)
            {
                riseTimer = 0f;
                risen = true;
                string[] riseMessages = { "The <u>lava</u> is <b>rising!</b>", "The <u>lava</u> is <b>rising!</b> +1", "The <u>lava</u> is <b>rising!</b> +2", "The <u>lava</u> is <b>rising!</b> +3", "The <u>lava</u> is <b>rising!</b> +ULTIMATE RISE"};
                int stage = (int)pointsReached;
                // Stages 0 to 4 advance by one and pick their message; e.g. pointsReached 2 shows
                // the +2 message and becomes 3, which targets lavaPoint_4. Stage 4 also plays
                // lavaMaxSound.
                if(0 <= stage && stage <= 4 && stage == pointsReached)
                {
                    if(stage == 4)
                    {
                        _audio.PlayOneShot(lavaMaxSound);
                    }
                    pointsReached = stage + 1;
                    lavaText.GetComponent<TMP_Text>().text = riseMessages[stage];
                }
                lavaText.Add();
                lavaText.gameObject.SetActive(true);
                particleLavaBurst.Play();
                _audio.PlayOneShot(burstLava);
                _audio.PlayOneShot(lavaComeUp);
                warned = false;
            }
            // After the fifth rise, the lava descends at lavaRiseSpeed until it is at or below
            // lavaPoint_1, then the timer restarts.
            if(didTop)
            {
                if(lavaPoint_1 < lavaVerticalHeight)
                {
                    lavaVerticalHeight -= (Time.deltaTime * lavaRiseSpeed);
                }
                else
                {
                    didTop = false;
                    riseTimer = 0f;
                }
            }
            // Pitch eases down to 0.8 while lowered and up to 1.3 while risen, at 1 per second.
            if(0.8f < lavaAudios.pitch)
            {
                lavaAudios.pitch -= Time.deltaTime;
            }
        }
        else
        {
            // The same riseTimer times the risen phase; it is reset to 0 at every switch.
            riseTimer += Time.deltaTime;
            if(unriseTimerMax <= riseTimer)
            {
                riseTimer = 0f;
                risen = false;
                warned = false;
                // Only the end of the fifth rise starts the descent; earlier stages keep their
                // height.
                if(pointsReached == 5f)
                {
                    didTop = true;
                    pointsReached = 0f;
                    if(lavaText)
                    {
                        lavaText.GetComponent<TMP_Text>().text = "The <u>lava</u> is returning to its previous state.";
                    }
                    lavaText.Add();
                    lavaText.gameObject.SetActive(true);
                }
            }
            // pointsReached n (1 to 5) targets points[n-1]; the lava climbs until it reaches that
            // height, so each stage builds on the last.
            float[] points = { lavaPoint_2, lavaPoint_3, lavaPoint_4, lavaPoint_5, lavaPoint_6 };
            int pointIndex = (int)pointsReached;
            if(1 <= pointIndex && pointIndex <= 5 && pointIndex == pointsReached && lavaVerticalHeight < points[pointIndex-1])
            {
                lavaVerticalHeight += (Time.deltaTime * lavaRiseSpeed);
            }
            if(lavaAudios.pitch < 1.3f)
            {
                lavaAudios.pitch += Time.deltaTime;
            }
        }
        lavaBody.transform.localPosition = new Vector3(0f, lavaVerticalHeight, 0f);
        Color screenColor = lavaScreen.color;
        // The overlay fades out at 1 per second while alive and in at 1.5 per second after death,
        // stopping just above full alpha.
        if(!PS.Killed)
        {
            if(0f < screenColor.a)
            {
                screenColor.a -= Time.deltaTime;
            }
        }
        else
        {
            if(screenColor.a < 1.01f)
            {
                screenColor.a += Time.deltaTime * 1.5f;
            }
        }
        lavaScreen.color = screenColor;
        Radio(crossbowHand, ref pickedCrossBow);
        Radio(shotgunHand, ref pickedShotgun);
        Radio(pepperHand, ref pickedPepperSpray);
        Radio(freezeHand, ref pickedFreeze);
        Radio(doubleHand, ref pickedDoubleShotgun);
        // While bedCam is active the reset runs every frame, holding the lava at its starting
        // state.
        if(bedCam.activeSelf)
        {
            NewDayReset();
        }
    }
    /// <summary>
    /// The flag is passed by ref, so radioTF spawns once per hand; NewDayReset does not clear these
    /// flags.
    /// </summary>
    private void Radio(GameObject hand, ref bool picked)
    {
        if(!hand.activeSelf || picked) { return; }
        picked = true;
        Instantiate(radioTF, PS.CameraPivot.transform.position, Quaternion.identity);
    }
    public void NewDayReset()
    {
        didTop = false;
        warned = false;
        pointsReached = 0f;
        risen = false;
        riseTimer = 0f;
        // Restores the lowered position and stage 0, and the rise timer starts again from zero.
        lavaVerticalHeight = -16.5f;
    }
}
