/*
 * Drives a crow that guards its nest: darts blind it, steal attempts make it attack, filling the
 * plate sends it off to eat for a while, and killing it removes it for good. NestBird, BirdEat,
 * FlyToFood and FlyToNest are separate objects, one for each stage, and TimerEating switches them
 * on one at a time. Killed is checked at each step, so a kill during a trip ends the cycle.
 * ColliderPickUp is off whenever the crow is away, blinded or dead.
 */
using UnityEngine;
using System.Collections;

public class CrowManage : MonoBehaviour
{
    public Animator NestBird;
    public GameObject BirdEat;
    public Animation Flying;
    public AudioSource Audio;
    public AudioClip Attack, Crow;
    public GameObject FlyToFood, FlyToNest, PutFood;
    public ScreenEffects ScreenEffects;
    public Transform SPNoise;
    public GameObject Noise, ColliderPickUp, BloodKill, DoorBur;
    public bool Killed;
    public TeddyHunt TH;
    public EnemyController EC;
    public bool HurtTemp;

    void Start()
    {
        NestBird.Play("CrowIdle");
    }
    void MakeNoise()
    {
       // Spawns the Noise prefab at SPNoise's position and rotation.
       Instantiate(Noise, SPNoise.position, SPNoise.rotation);
    }
    public void HurtDart()
    {
        MakeNoise();
        NestBird.Play("Attack");
        StartCoroutine(WaitAfterAttack());
        Audio.PlayOneShot(Crow);
    }
    public void HurtBird()
    {
        MakeNoise();
        ColliderPickUp.SetActive(false);
        // HurtTemp blocks further dart hits for 3.5 s, while the pickup collider is off. It comes
        // back only if the crow is still in its nest.
        HurtTemp = true;
        NestBird.Play("BlindedBird");
        StartCoroutine(WaitAfterBlinded());
        Audio.PlayOneShot(Crow);
    }
    IEnumerator WaitAfterBlinded()
    {
        yield return new WaitForSeconds(3.5f);
        HurtTemp = false;
        NestBird.Play("CrowIdle");
        // The collider comes back only if the crow wasn't killed and didn't leave to eat during
        // the 3.5 seconds.
        if (!Killed && NestBird.gameObject.activeSelf)
        {
            ColliderPickUp.SetActive(true);
        }
    }
    public void FillPlate()
    {
        if (Killed)
        {
            // Once the crow is dead, filling the plate only makes the food appear.
            PutFood.SetActive(true);
            return;
        }
        // A crow that is flying back to the nest ignores the plate.
        if (FlyToNest.activeSelf)
        {
            return;
        }
        // The name works as a marker: the door opens only once, and later calls go straight to
        // eating.
        if (DoorBur.name != "OpenedObject")
        {
            Animation doorAnim = DoorBur ? DoorBur.GetComponent<Animation>() : null;
            // Without the Animation or the AudioSource this returns before the door is renamed, so
            // eating doesn't start.
            if (!doorAnim) return;
            doorAnim.Play("BurDoorOpen");
            AudioSource doorAudio = DoorBur.GetComponent<AudioSource>();
            if (!doorAudio) return;
            doorAudio.Play();
            DoorBur.name = "OpenedObject";
            }
        StartCoroutine(TimerEating());
    }

    public void KillAssBird()
    {
        Killed = true;
        ColliderPickUp.SetActive(false);
        if (NestBird.gameObject.activeSelf)
        {
            // The blood is placed wherever the crow is visible; a crow in flight matches neither
            // branch, and the Killed checks in TimerEating take over.
            BloodKill.transform.position = NestBird.transform.position;
            BloodKill.SetActive(true);
            NestBird.gameObject.SetActive(false);
        }
        else if (BirdEat.activeSelf)
        {
            BloodKill.transform.position = BirdEat.transform.position;
            BloodKill.SetActive(true);
            BirdEat.SetActive(false);
        }
        // An angry flag is set only for an enemy whose preference is on and whose object is
        // active; for Grandpa the preference may be 1 or 2.
        if (PlayerPrefs.GetInt("Granny") == 1 && EC.Granny.activeSelf)
        {
            TH.AlwaysAngry1 = true;
        }
        if ((PlayerPrefs.GetInt("Grandpa") == 1 || PlayerPrefs.GetInt("Grandpa") == 2) && EC.Grandpa.activeSelf)
        {
            TH.AlwaysAngry2 = true;
        }
    }


    IEnumerator TimerEating()
    {
        ColliderPickUp.SetActive(false);
        PutFood.SetActive(true);
        Flying.Play("FlyEat");
        FlyToFood.SetActive(true);
        NestBird.gameObject.SetActive(false);
        // Timeline: the fly-to-food clip plays, then the crow eats for 8 seconds, then the
        // fly-back clip plays, then the crow is back in the nest.
        yield return new WaitForSeconds(Flying["FlyEat"].length);
        FlyToFood.SetActive(false);
        // A crow killed on its way lands no more.
        BirdEat.SetActive(!Killed);
        yield return new WaitForSeconds(8f);
        if (!Killed)
        {
            BirdEat.SetActive(false);
            FlyToNest.SetActive(true);
            PutFood.SetActive(false);
            Flying.Play("CrowFlyBack");
        }
        // This wait runs even after a kill; the check below then ends the coroutine.
        yield return new WaitForSeconds(Flying["CrowFlyBack"].length);
        if (Killed) yield break;
        NestBird.gameObject.SetActive(true);
        NestBird.Play("CrowIdle");
        FlyToNest.SetActive(false);
        ColliderPickUp.SetActive(true);
    }

    public void AttemptSteal()
    {
        MakeNoise();
        ScreenEffects.FanHurt();
        NestBird.Play("Attack");
        StartCoroutine(WaitAfterAttack());
        Audio.PlayOneShot(Attack);
    }

    IEnumerator WaitAfterAttack()
    {
        yield return new WaitForSeconds(1.5f);
        // Skips the call if NestBird has been destroyed during the 1.5 seconds.
        if(NestBird)
        {
            NestBird.Play("CrowIdle");
        }
    }
}
