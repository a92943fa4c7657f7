/*
 * Runs a bear trap that arms on touching a floor-tagged surface and then snaps on the player, an
 * item, an arrow or Santa, or when ShootGun is called. Update looks up scene objects by name and
 * casts a ray toward the player each frame, and the player is caught only when that ray reaches a
 * Player-tagged collider. TrappedPlayer marks any snap and blocks the next. An unsprung trap
 * destroys itself after 90 seconds; one sprung by an item, shot or Santa does so after 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BearTrapLogic : MonoBehaviour
{
    public AudioClip PlacedTrap;
    public AudioClip AggroSound;
    public bool Placed;
    public bool TrappedPlayer;
    public Animation Anim;
    public AnimationClip Clip;
    public GameObject RayB;
    public GameObject ScEFF;
    public GameObject Noise;
    public GameObject Player;
    public float RayDistance = 10;
    public bool PlayerHit;
    public Transform RayCaster;
    public bool ItemCaughtIt;
    public float removeSpeed = 0.5f;


    public bool triggerableByItem = true;
    public Collider interactCollider;

    void Start()
    {
        StartCoroutine(TimerDes());
    }

    void Update()
    {
        ScEFF = GameObject.Find("ScreenEffects");
        RayB = GameObject.Find("RemoveBearRay");
        Player = GameObject.Find("Player");
        if (Player != null)
        {
            RayCaster.LookAt(Player.transform);
        }
        RaycastHit hit;
        // Colliders on the EnemyPass layer are ignored, so they neither block the ray nor satisfy
        // it.
        int layerMask = ~LayerMask.GetMask("EnemyPass");
        // PlayerHit is false when nothing lies within RayDistance or the first hit is not
        // Player-tagged.
        PlayerHit = Physics.Raycast(RayCaster.position, RayCaster.TransformDirection(Vector3.forward), out hit, RayDistance, layerMask) && hit.collider.gameObject.CompareTag("Player");
    }
    IEnumerator TimerDes()
    {
        yield return new WaitForSeconds(90);
        if (!TrappedPlayer)
        {
            Destroy(this.gameObject);
        }
    }
    IEnumerator TimerDesItem()
    {
        yield return new WaitForSeconds(10);
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag;

        // Arming happens once and is marked by the BearTrapActivated tag; the live animation plays
        // only when the Textures setting is 1.
        if (tag == "golv" || tag == "grus" || tag == "Noice")
        {
            if (!Placed)
            {
                Placed = true;
                gameObject.tag = "BearTrapActivated";
                if (PlayerPrefs.GetInt("Textures") == 1)
                {
                    Anim.CrossFade("BeartrapLive");
                }
                GetComponent<AudioSource>().PlayOneShot(PlacedTrap);

            }

        }
        // Catching the player freezes movement, shows blood, flags RayRemoveTraps, and makes the
        // rigidbody kinematic so the trap stays put.
        if (tag == "Player" && Placed && !TrappedPlayer && PlayerHit)
        {
            TrappedPlayer = true;
            Instantiate(Noise, transform.position, transform.rotation);
            var effects = ScEFF.GetComponent<ScreenEffects>();
            effects.Blood = 1;
            effects.Hurt = true;
            Player.GetComponent<MobileFPS>().AbleToMove = false;
            RayB.GetComponent<RayRemoveTraps>().Trapped = true;
            GetComponent<AudioSource>().PlayOneShot(AggroSound);
            Anim.Play(Clip.name);
            GetComponent<Rigidbody>().isKinematic = true;
        }
        // With triggerableByItem off, the item gets a unit impulse away from the trap, and its
        // collisions with interactCollider are ignored from then on.
        if(other.gameObject.layer == LayerMask.NameToLayer("Item")    
        || tag == "arrow")
        {
            if (!TrappedPlayer)
            {
                if (!triggerableByItem)
                {
                    Rigidbody rb = other.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        rb.AddForce((other.transform.position - transform.position).normalized, ForceMode.Impulse);
                    }
                    Physics.IgnoreCollision(interactCollider, other.GetComponent<Collider>());
                }
                else
                {
                    TrappedPlayer = true;
                    ItemCaughtIt = true;
                    Instantiate(Noise, transform.position, transform.rotation);
                    GetComponent<AudioSource>().PlayOneShot(AggroSound);
                    Anim.Play(Clip.name);
                    StartCoroutine(TimerDesItem());
                }
            }
        }
        // Santa springs even an unarmed trap. Without an AudioSource, no animation, knockout or
        // 10-second removal follows.
        if (tag == "Santa" && !TrappedPlayer)
        {
            GameObject Santa = GameObject.Find("LittleSanta");
            TrappedPlayer = true;
            ItemCaughtIt = true;
            Instantiate(Noise, transform.position, transform.rotation);
            AudioSource audio = GetComponent<AudioSource>();
            if (!audio)
            {
                return;
            }
            audio.PlayOneShot(AggroSound);
            Anim.Play(Clip.name);
            StartCoroutine(TimerDesItem());
            // KnockedOut is called only if LittleSanta exists and is not already Hurt.
            LittleFucker littleFucker = Santa ? Santa.GetComponent<LittleFucker>() : null;
            if (littleFucker && !littleFucker.Hurt)
            {
                littleFucker.KnockedOut();
            }
        }
    }
    public void ShootGun()
    {
        // A shot springs the trap like an item does, whether or not it was armed.
        if (TrappedPlayer) return;
        TrappedPlayer = true;
        ItemCaughtIt = true;
        Instantiate(Noise, transform.position, transform.rotation);
        AudioSource audio = GetComponent<AudioSource>();
        if (!audio)
        {
            return;
        }
        audio.PlayOneShot(AggroSound);
        Anim.Play(Clip.name);
        StartCoroutine(TimerDesItem());
    }
}
