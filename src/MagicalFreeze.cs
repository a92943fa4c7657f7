/*
 * Freezes enemies that touch this trigger by calling their freeze methods and playing a sound.
 * Each enemy kind is matched by tag and frozen only while it is not already hit, dying, killed or
 * holding the player. Granny, grandpa and mom are reached through the EnemyController object,
 * which is looked up by name every frame.
 */
using UnityEngine;

public class MagicalFreeze : MonoBehaviour
{
    public GameObject EnemyStuff;
    public AudioSource FrozeEffect;
    void Start()
    {
       EnemyStuff = GameObject.Find("EnemyController");
    }

    void Update()
    {
        // Looking the object up again each frame picks up an EnemyController that appears after
        // Start.
        EnemyStuff = GameObject.Find("EnemyController");
    }
    void PlayEffect()
    {
        // The sound starts only when FrozeEffect is silent, so an enemy standing in the trigger on
        // every physics step does not restart it; the clip played comes from this object's own
        // AudioSource.
        if (FrozeEffect.isPlaying == false)
        {
            GetComponent<AudioSource>().Play();
        }
    }
    void OnTriggerStay(Collider other)
    {
        var Tag = other.gameObject.tag;
        if (Tag == "spiderMom")
        {
            var TouchMamaSpider = other.GetComponent<AI_MomSpider>();
            // Without this check the spider would be hit again on every physics step it stays
            // inside.
            if (TouchMamaSpider.IsHit == false)
            {
                TouchMamaSpider.HitMom();
                PlayEffect();
            }
        }
        if (Tag == "granny")
        {
            var EnemyController = EnemyStuff.GetComponent<EnemyController>();
            var GrannyScript = EnemyController.Granny.GetComponent<AI_Granny>();
            if (EnemyController.GrannyKilled == false && GrannyScript.IsDying == false && GrannyScript.CaughtPlayer==false)
            {
                GrannyScript.FrozenEnemy();
                PlayEffect();
            }
        }
        if (Tag == "granpa")
        {
            var EnemyController = EnemyStuff.GetComponent<EnemyController>();
            var GrandpaScript = EnemyController.Grandpa.GetComponent<AI_Grandpa>();
            if (EnemyController.GrandpaKilled == false && GrandpaScript.IsDying == false && GrandpaScript.CaughtPlayer == false)
            {
                GrandpaScript.FrozenEnemy();
                PlayEffect();
            }
        }
        if (Tag == "mom")
        {
            // Only this branch guards against the controller being absent, returning without
            // effect in that case or once mom is killed.
            var EnemyController = EnemyStuff? EnemyStuff.GetComponent<EnemyController>() : null;

            if (EnemyController == null || EnemyController.MomKilled == true)
                return;

            PlayEffect();
            EnemyController.MomFroze();
        }
    }
}
