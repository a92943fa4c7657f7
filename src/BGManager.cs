/*
 * Mixes the background audio every frame. Chase tracks fade in while their hunter flag is set.
 * With CanFade on, area ambiences and music crossfade by the In flags. The Music toggle is also
 * kept in the Music PlayerPrefs key and in MusicG's active state.
 */
using UnityEngine;
using UnityEngine.UI;
public class BGManager : MonoBehaviour
{
    public GameObject MusicG;
    public Toggle Music;
    public AudioSource Attic;
    public AudioSource Outside;
    public AudioSource House;
    public AudioSource Cellar;
    public AudioSource HouseMusic;
    public AudioSource CellarMusic;
    public AudioSource ChaseNormal;
    public AudioSource ChaseMom;
    public WindowJumping WJ;
    public bool CanFade;
    public bool InAttic;
    public bool InHouse;
    public bool InOutside;
    public bool InCellar;
    public float Speed;
    public float MaxHouse = 0.7f;
    public float MaxAttic = 0.7f;
    public float MaxOutside = 0.7f;
    public float MaxCellar = 0.5f;
    public float MaxHouseMusic = 0.3f;
    public float MaxCellarMusic = 0.4f;
    public bool MomHunting;
    public bool GrannyHunting;
    public float MaxMom = 0.7f;
    public float MaxGranny = 0.8f;
    public float FadeBackBG;
    public float SpeedChaseFade = 2;
    public AudioSource FanNoise;

    void Start()
    {
        // A missing key counts as on (1).
        bool On = PlayerPrefs.GetInt("Music", 1) == 1;
        if (Music != null)
        {
            Music.SetIsOnWithoutNotify(On);
        }
        SetObject(MusicG, On);
    }

    void Update()
    {
        FadeChase(ChaseNormal, GrannyHunting, MaxGranny);
        FadeChase(ChaseMom, MomHunting, MaxMom);
        if (FanNoise != null)
        {
            FanNoise.mute = !InAttic;
        }
        if (CanFade)
        {
            // Outside the cellar, house music plays unless Granny hunts. In the cellar, cellar
            // music plays unless Mom hunts, and a Mom hunt fades both at Speed instead of
            // FadeBackBG.
            if (!InCellar)
            {
                FadeAmbient(HouseMusic, !GrannyHunting, MaxHouseMusic, FadeBackBG);
                FadeAmbient(CellarMusic, false, MaxCellarMusic, FadeBackBG);
            }
            else
            {
                FadeAmbient(HouseMusic, false, MaxHouseMusic, MomHunting ? Speed : FadeBackBG);
                FadeAmbient(CellarMusic, !MomHunting, MaxCellarMusic, MomHunting ? Speed : FadeBackBG);
            }
            // The first set flag wins, in the order attic, house, outside, cellar; with none set,
            // the ambient volumes are left as they are.
            int mode = InAttic ? 0 : InHouse ? 1 : InOutside ? 2 : InCellar ? 3 : -1;
            if (mode >= 0)
            {
                if (WJ != null)
                {
                    WJ.WentOutside = mode == 2;
                }
                FadeAmbient(Attic, mode == 0, MaxAttic, Speed);
                FadeAmbient(House, mode == 1, MaxHouse, Speed);
                FadeAmbient(Outside, mode == 2, MaxOutside, Speed);
                FadeAmbient(Cellar, mode == 3, MaxCellar, Speed);
            }
        }
        if (Music != null)
        {
            int On = Music.isOn ? 1 : 0;
            // PlayerPrefs is written and saved only when the toggle differs from the stored value.
            if (PlayerPrefs.GetInt("Music", 0) != On)
            {
                PlayerPrefs.SetInt("Music", On);
                PlayerPrefs.Save();
            }
            SetObject(MusicG, Music.isOn);
        }
    }

    void FadeChase(AudioSource Source, bool Active, float Max)
    {
        if (Source == null)
        {
            return;
        }
        // Volume moves SpeedChaseFade per second toward Max or 0; at 2 per second, a track reaches
        // 0.8 in 0.4 seconds. A source is stopped only once it is silent.
        Source.volume = Active ? Mathf.Min(Max, Source.volume + SpeedChaseFade * Time.deltaTime) : Mathf.Max(0, Source.volume - SpeedChaseFade * Time.deltaTime);
        if (Active && !Source.isPlaying)
        {
            Source.Play();
        }
        else if (!Active && Source.isPlaying && Source.volume == 0)
        {
            Source.Stop();
        }
    }
    static void FadeAmbient(AudioSource Source, bool Active, float Max, float Speed)
    {
        if (Source == null)
        {
            return;
        }
        // Fading in scales with Max, so every ambient reaches its cap in 1/Speed seconds. Fading
        // out drops 0.4 * Speed per second, so at Speed 1 a volume of 0.7 takes 1.75 seconds to
        // reach zero.
        Source.volume = Active ? Mathf.Min(Max, Source.volume + Max * Speed * Time.deltaTime) : Mathf.Max(0, Source.volume - Speed * 0.4f * Time.deltaTime);
    }
    static void SetObject(GameObject Item, bool Active)
    {
        // SetActive is called only when the state changes.
        if (Item != null && Item.activeSelf != Active)
        {
            Item.SetActive(Active);
        }
    }
}
