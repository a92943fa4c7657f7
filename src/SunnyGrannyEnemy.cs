/*
 * Moves a glowing sun head between spawn spots and punishes the player for staying in its trigger
 * zone. Update turns the head toward the player on the horizontal plane. While the player is
 * inside, it raises the light, audio pitch and a stay timer. When the player is outside, those
 * values decay, and a separate timer forces a move. Both the trigger callbacks and TeleportToSpot
 * write the shared inSpot flag; a teleport always clears it until the player is detected again.
 */
using UnityEngine;

public class SunnyGrannyEnemy : MonoBehaviour
{
    public GameObject player;
    public AudioSource sunAudio;
    public Light light;
    public int spotNumb;
    public Transform[] spotsToTeleport;
    public int currentSpot;

    public GameObject explosion;

    public Transform sunHead;
    public Transform sunHeadParent;
    public float timerInPlayer;
    public float boostUpLightSpeed = 1.5f;

    public bool inSpot;

    public float timerMoveOn;

    void Start()
    {
        TeleportToSpot();
    }
    void Update()
    {
        if (!player.activeSelf)
        {
            inSpot = false;
        }
        Vector3 posPlayer;
        posPlayer = player.gameObject.transform.position;
        // The target keeps the head's own height, so it only turns around the vertical axis and
        // never tilts up or down.
        sunHead.gameObject.transform.LookAt(new Vector3(posPlayer.x, sunHead.gameObject.transform.position.y, posPlayer.z));
        if (!inSpot)
        {
            // The stay timer drains five times faster than it fills, so 10 s inside is worked off
            // after 2 s outside.
            if (0 < timerInPlayer)
            {
                timerInPlayer -= Time.deltaTime * 5;
            }
            if (timerInPlayer < 0)
            {
                timerInPlayer = 0;
            }
            // Intensity falls 2 per second and settles at 0.5, so from 6 it takes about 2.75 s;
            // the 0.495 check snaps any overshoot back up.
            if (0.5f < light.intensity)
            {
                light.intensity -= Time.deltaTime + Time.deltaTime;
            }
            if (light.intensity < 0.495f)
            {
                light.intensity = 0.5f;
            }
            if (0.45f < sunAudio.pitch)
            {
                sunAudio.pitch -= Time.deltaTime * 1.1f;
            }
            if (sunAudio.pitch < 0.45f)
            {
                sunAudio.pitch = 0.45f;
            }

            // Only time spent outside counts here, because the inside branch zeroes it; 25
            // unbroken seconds away triggers a move.
            timerMoveOn += Time.deltaTime;
            if (timerMoveOn >= 25f)
            {
                timerMoveOn = 0;
                TeleportToSpot();
            }
        }
        else
        {
            timerInPlayer += Time.deltaTime;
            if (light.intensity < 6f)
            {
                light.intensity += boostUpLightSpeed * Time.deltaTime;
            }
            if (sunAudio.pitch < 1.55f)
            {
                sunAudio.pitch += Time.deltaTime * 0.13f;
            }

            // At the default boost, 11 s inside raises intensity by about 16.5, so the 6 cap is
            // reached well before the explosion spawns at the player's position.
            if (timerInPlayer >= 11f)
            {
                timerInPlayer = 0f;
                TeleportToSpot();

                Instantiate(explosion, player.transform.position, Quaternion.identity);
            }
            timerMoveOn = 0;
        }
    }

    public void TeleportToSpot()
    {
        do
        {
            // Rerolls until the index differs from the current spot, so two moves in a row never
            // land on the same spot.
            spotNumb = Random.Range(0, spotsToTeleport.Length);
        } while (spotNumb == currentSpot);
        currentSpot = spotNumb;
        sunHeadParent.gameObject.transform.position = spotsToTeleport[currentSpot].position;
        inSpot = false;
    }

    /// <summary>
    /// Stay rather than Enter re-asserts inSpot every physics step, so it comes back on after a
    /// teleport or a player-inactive frame has cleared it.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            inSpot = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            inSpot = false;
        }
    }
}
