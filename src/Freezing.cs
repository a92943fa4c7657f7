/*
 * A freeze trap becomes armed once it touches a ground-tagged collider; arming swaps its texture
 * and puts it on the Default layer. After that, the first Player or listed enemy inside its
 * trigger fires it, which plays the effect and sound, restores the old texture and calls the
 * matching freeze method. Triggerd stays set, so the trap fires at most once. It then moves to the
 * Item layer, removes its ItemSeedData and adds it back after 5 seconds.
 */
using System.Collections;
using UnityEngine;

public class Freezing : MonoBehaviour
{
    public bool Prepared;
    public bool Triggerd;
    public Renderer FreezeTrap;
    public Texture2D ReadyToFreeze;
    public Texture2D OldText;
    public ParticleSystem FrozeEffect;
    public GameObject ScEFF;
    public GameObject EnemyStuff;

    void Start()
    {
        ScEFF = GameObject.Find("ScreenEffects");
        EnemyStuff = GameObject.Find("EnemyController");
    }

    void Update()
    {
        // Looked up again each frame by name, so the references also find these objects if they
        // appear after Start.
        ScEFF = GameObject.Find("ScreenEffects");
        EnemyStuff = GameObject.Find("EnemyController");
    }

    void OnTriggerStay(Collider other)
    {
        string tag = other.gameObject.tag;
        // Only these three tags arm the trap; "water" does not.
        if (tag == "golv" || tag == "grus" || tag == "Noice")
        {
            if (!Prepared)
            {
                Prepared = true;
                FreezeTrap.material.mainTexture = ReadyToFreeze;
                gameObject.layer = LayerMask.NameToLayer("Default");
            }
        }

        // Arming and firing can happen in the same call.
        if (!Prepared || Triggerd) return;

        AudioSource audio = GetComponent<AudioSource>();
        EnemyController ec = EnemyStuff ? EnemyStuff.GetComponent<EnemyController>() : null;

        if (tag == "Player")
        {
            ScreenEffects sc = ScEFF.GetComponent<ScreenEffects>();
            // A player who is already frozen neither gets frozen again nor uses up the trap.
            if (sc.Frozen) return;
            Fire(audio);
            gameObject.layer = LayerMask.NameToLayer("Item");
            sc.FrozePlayer();
            StartCoroutine(WaitRetagged());
            return;
        }

        // Each enemy branch fires the trap even when that enemy's state blocks the freeze; only
        // the Mom branch checks MomKilled before firing.
        if (tag == "spiderMom")
        {
            Fire(audio);
            AI_MomSpider spider = other.GetComponent<AI_MomSpider>();
            if (!spider.IsHit) spider.HitMom();
        }
        else if (tag == "granny")
        {
            Fire(audio);
            AI_Granny granny = ec.Granny.GetComponent<AI_Granny>();
            if (!ec.GrannyKilled && !granny.IsDying && !granny.CaughtPlayer)
                granny.FrozenEnemy();
        }
        else if (tag == "granpa" || other.name == "GranpaParent")
        {
            Fire(audio);
            AI_Grandpa grandpa = ec.Grandpa.GetComponent<AI_Grandpa>();
            if (!ec.GrandpaKilled && !grandpa.IsDying && !grandpa.CaughtPlayer)
                grandpa.FrozenEnemy();
        }
        else if (tag == "mom")
        {
            if (ec.MomKilled) return;
            Fire(audio);
            ec.MomFroze();
        }
        else return;

        // Reached only after one of the enemy branches has fired.
        gameObject.layer = LayerMask.NameToLayer("Item");
        StartCoroutine(WaitRetagged());
    }

    /// <summary>
    /// Sets Triggerd so later trigger stays do nothing, plays the particle effect and the
    /// AudioSource clip, and puts back OldText.
    /// </summary>
    void Fire(AudioSource audio)
    {
        Triggerd = true;
        FrozeEffect.Play();
        audio.Play();
        FreezeTrap.material.mainTexture = OldText;
    }

    IEnumerator WaitRetagged()
    {
        // The ItemSeedData is removed immediately and added back after 5 seconds with itemName
        // "FreezeTrap".
        Destroy(gameObject.GetComponent<ItemSeedData>());
        yield return new WaitForSeconds(5);
        gameObject.AddComponent<ItemSeedData>();
        ItemSeedData seed = gameObject.GetComponent<ItemSeedData>();
        if (seed) seed.itemName = "FreezeTrap";
    }
}
