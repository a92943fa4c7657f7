/*
 * Handles a thrown snowball's contact. Touching the player adds freeze and counts a hit on the
 * snowman found by name. Any trigger contact plays a random clip on a detached effect object and
 * removes the ball.
 */
using UnityEngine;

public class SnowBall : MonoBehaviour
{
    public GameObject SnowMan;
    public GameObject SnowBallDestructEffect;
    public AudioClip[] Clips;

    private void Start()
    {
        SnowMan = GameObject.Find("SnowManAI");
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            SnowManAI snowManAI = SnowMan.GetComponent<SnowManAI>();
            // Together with the +0.6 inside HitSnowBall, each player hit raises FreezeVolume by
            // 1.2.
            snowManAI.ScreenEffects.FreezeVolume += 0.6f;
            snowManAI.HitSnowBall();
        }

        int clipIndex = Random.Range(0, Clips.Length);
        AudioSource effectAudio = SnowBallDestructEffect.GetComponent<AudioSource>();
        if(effectAudio != null)
        {
            effectAudio.clip = Clips[clipIndex];
            SnowBallDestructEffect.SetActive(true);
            effectAudio.Play();

            // Unparenting lets the effect keep playing after the ball is destroyed.
            SnowBallDestructEffect.transform.parent = null;
            Destroy(gameObject);
        }
    }
}
