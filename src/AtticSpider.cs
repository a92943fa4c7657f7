/*
 * Drives the attic spider, which rests at its start point, walks to meat when it is placed, eats
 * for EatingTime seconds, and when angered chases and stings the player. Update picks one branch
 * per frame from Died, IsTargetingPlayer, IsKilling, MeatGoes and isEating, and moves by
 * MoveToPos. MeatIsThere starts the meat walk, OnTriggerStay flags arrival at the plate, and
 * EatMeat clears MeatGoes. GetMad starts the chase and pauses the grandparents' AI. Dies stops all
 * behaviour and can send a living grandparent to chase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtticSpider : MonoBehaviour
{
    public float WalkSpeed = 2;
    public float SpeedRotate = 10;
    public Vector3 MeatPos = new Vector3(-4.67f, 0, 38.9f);
    public Transform PlayerP;
    public PlayerStatus PlayerStatus;
    public Animator Animator;
    public GameObject Footsteps;
    public Vector3 StartPos;
    public float DistanceDet = 0.5f;
    public bool MeatGoes;
    public bool CloseToMeat;
    public GameObject MeatPlate;
    public float EatingTime = 8;
    public ScreenEffects ScreenEffects;
    public AudioSource HissNoise;
    public AudioClip Aggro;
    public AudioClip Die;
    public AudioClip Sting;
    public bool IsTargetingPlayer;
    public bool IsKilling;
    public bool isEating;
    public bool KillingProcess;
    public bool Died;
    public EnemyController EC;
    public TeddyHunt TH;

    public GameObject Blood;

    void Start()
    {
        StartPos = transform.position;

    }

    void Update()
    {
        // Once the spider is dead Update does nothing, so the die animation is not overwritten.
        if (Died) return;
        if (IsTargetingPlayer)
        {
            MoveToPos(PlayerP.position);
            Footsteps.SetActive(true);
            Animator.Play("Walk");
            Vector3 PlayerPos = PlayerP.position;
            transform.LookAt(new Vector3(PlayerPos.x, transform.position.y, PlayerPos.z));
            // The chase becomes a sting within DistanceDet (0.5 by default). Clearing
            // IsTargetingPlayer here makes StingKill start only once.
            if (DistanceDet >= Vector3.Distance(transform.position, PlayerP.position))
            {
                IsTargetingPlayer = false;
                IsKilling = true;
                StartCoroutine(StingKill());
            }
        }
        else
        {
            
            if (!IsKilling)
            {
                // EatMeat clears MeatGoes before its first wait, so eating starts once per
                // placement after OnTriggerStay reports the plate.
                if (MeatGoes == true && !isEating)
                {
                    MoveToPos(MeatPos);
                    transform.localEulerAngles = new Vector3(0, -7.74f, 0);
                    Footsteps.SetActive(true);
                    Animator.Play("Walk");

                    if (CloseToMeat == true)
                    {
                        StartCoroutine(EatMeat());
                    }
                }
                else if (MeatGoes == false && !isEating)
                {
                    // Vector3 != compares with a small tolerance, and MoveTowards lands exactly on
                    // StartPos, so the walk back ends in the idle pose.
                    if (transform.position != StartPos)
                    {
                        Footsteps.SetActive(true);
                        Animator.Play("Walk");
                        transform.localEulerAngles = new Vector3(0, -181.35f, 0);
                        MoveToPos(StartPos);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(0, 4.514f, 0);
                        Footsteps.SetActive(false);
                        Animator.Play("idle");
                    }
                }
                else
                {
                    Footsteps.SetActive(false);
                    Animator.Play("idle");
                }
            }
            else
            {
                Footsteps.SetActive(false);
            }
        }
    }
    public void Dies()
    {
        if (Died) return;
        Died = true;
        // Everything after setting Died needs a MobileFPS on the player; without one, the spider
        // is only marked dead.
        GameObject player = PlayerP.gameObject;
        MobileFPS playerController = player.GetComponent<MobileFPS>();
        if (playerController)
        {
            playerController.InWeb = false;
            Blood.SetActive(true);
            StartCoroutine(KilledSpider());
            // Granny is sent to chase only in mode 1, while active and not dying; TeddyHunt's
            // AlwaysAngry flag is set with it.
            if (PlayerPrefs.GetInt("Granny") == 1 && EC.Granny.activeSelf)
            {
                AI_Granny granny = EC.Granny.GetComponent<AI_Granny>();
                if (!granny.IsDying)
                {
                    TH.AlwaysAngry1 = true;
                    granny.ResetAIDecision();
                    granny.ChaseAction();
                }
            }

            int grandpaMode = PlayerPrefs.GetInt("Grandpa");

            // Grandpa counts only in mode 1 or 2 and while his object is active; otherwise the
            // method ends here.
            if ((grandpaMode != 1 && grandpaMode != 2) || !EC.Grandpa.activeSelf) return;

            AI_Grandpa grandpa = EC && EC.Grandpa ? EC.Grandpa.GetComponent<AI_Grandpa>() : null;
            if (!grandpa || grandpa.IsDying) return;

            TH.AlwaysAngry2 = true;
            grandpa.ResetAIDecision();
            grandpa.ChaseAction();

        }
    }

    public void MeatIsThere()
    {
        MeatGoes = true;
        // Each placement makes her walk to the plate again before she eats.
        CloseToMeat = false;
        MeatPlate.SetActive(true);
    }
    public void GetMad()
    {
        // This is ignored during a sting or after death, so repeated calls do not replay the aggro
        // sound.
        if (KillingProcess || Died) return;
        this.ScreenEffects.NormalSee = true;
        KillingProcess = true;
        IsTargetingPlayer = true;
        PlayerP.gameObject.GetComponent<MobileFPS>().InWeb = true;
        if (PlayerPrefs.GetInt("Granny") == 1 && EC.Granny.activeSelf)
        {
            AI_Granny granny = EC.Granny.GetComponent<AI_Granny>();
            if (!granny.IsDying)
            {
                granny.StopAI();
            }
        }

        int grandpaMode = PlayerPrefs.GetInt("Grandpa");
        // Mode 1 stops Grandpa's AI without checking that his object is active, while mode 2 needs
        // it active.
        if (grandpaMode == 1 || (grandpaMode == 2 && EC.Grandpa.activeSelf))
        {
            AI_Grandpa grandpa = EC.Grandpa.GetComponent<AI_Grandpa>();
            if (!grandpa.IsDying)
            {
                grandpa.StopAI();
            }
        }

        HissNoise.PlayOneShot(Aggro);
    }

    public void MoveToPos(Vector3 pos)
    {
        // Moves at most WalkSpeed * deltaTime without overshooting; at 2 units/s and 60 fps that
        // is about 0.033 per frame.
        transform.position = Vector3.MoveTowards(transform.position, pos, Time.deltaTime * WalkSpeed);
    }

    IEnumerator KilledSpider()
    {
        this.ScreenEffects.NormalSee = false;
        Footsteps.SetActive(false);
        Animator.Play("die");

        HissNoise.PlayOneShot(Die);
        // The body stays visible for nine seconds before the object is deactivated.
        yield return new WaitForSeconds(9);
        gameObject.SetActive(false);
    }
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.name == "MeatPlate")
        {
            CloseToMeat = true;
        }
    }
    IEnumerator StingKill()
    {
        this.PlayerStatus.LookAtSpider = true;
        Animator.Play("attack");
        // After 0.4 seconds the sting sound, the player's death and the spider damage follow, and
        // clearing KillingProcess lets GetMad fire again.
        this.PlayerStatus.PlayerGettingStopped();
        yield return new WaitForSeconds(0.4f);
        HissNoise.PlayOneShot(Sting);
        IsKilling = false;
        this.PlayerStatus.NormalDeath();
        this.PlayerStatus.DamageSpider();
        KillingProcess = false;
        this.PlayerStatus.LookAtSpider = false;
    }
    IEnumerator EatMeat()
    {
        isEating = true;
        MeatGoes = false;
        yield return new WaitForSeconds(EatingTime);
        // If the spider dies mid-meal, the plate stays active and isEating stays true.
        if (Died) yield break;
        MeatPlate.SetActive(false);
        isEating = false;
    }
}
