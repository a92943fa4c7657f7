/*
 * Traps the player in a cell and lets the door be broken loose. When a Player-tagged collider
 * enters the trigger, OnTriggerEnter sets Locked, spawns both noise objects, makes the door's mesh
 * collider convex and plays the closing animation and sound. While Locked, Update beeps at the
 * door about once a second and turns CamLamp green, and ColorLamp sets it back to red half a
 * second later. Once Sprints reaches 2, Update sets StoppedStuff, which ends the beeping and
 * blocks new captures, turns the door into a falling physics body and activates CollFall.
 * AttemptOpen only replays the locked animation and sound.
 */
using System.Collections;
using UnityEngine;

public class PrisonCaptureTrigger : MonoBehaviour
{
    public GameObject PrisonDoor;
    public AudioClip DoorClose;
    public AudioClip LockedSound;
    public float Sprints;
    public bool Locked;
    public bool StoppedStuff;
    public GameObject CollFall;
    public GameObject NoiseOBJ;
    public GameObject NoiseOBJ2;
    public Renderer CamLamp;
    public AudioClip Beep;
    public float TimerBeep;

    private void Update()
    {
        if (Locked && !StoppedStuff)
        {
            // TimerBeep adds up frame time, so a beep fires on the first frame after it passes 1
            // second, and then the timer restarts from 0.
            if (1f < TimerBeep)
            {
                TimerBeep = 0f;
                AudioSource.PlayClipAtPoint(Beep, PrisonDoor.transform.position);
                CamLamp.material.color = new Color(0f, 1f, 0f, 1f);
                StartCoroutine(ColorLamp());
            }
            else
            {
                TimerBeep += Time.deltaTime;
            }
        }

        if (Sprints >= 2f && !StoppedStuff)
        {
            // This flag is set before the component checks, so the break-out runs at most once,
            // even when a missing component makes the method return early.
            StoppedStuff = true;
            MeshCollider meshCollider = PrisonDoor ? PrisonDoor.GetComponent<MeshCollider>() : null;
            if (!meshCollider)
                return;
            // Disabling the mesh collider and making the Rigidbody non-kinematic lets the door
            // fall under physics. The Animation is disabled so its clips no longer move the door.
            meshCollider.enabled = false;

            Rigidbody rb = PrisonDoor.GetComponent<Rigidbody>();
            if (!rb)
                return;
            rb.isKinematic = false;

            Animation anim = PrisonDoor.GetComponent<Animation>();
            if (!anim)
                return;
            anim.enabled = false;

            CollFall.SetActive(true);
        }
    }

    public void AttemptOpen()
    {
        Animation anim = PrisonDoor.GetComponent<Animation>();
        if (!anim)
            return;

        anim.Play("prisondoorLocked");

        AudioSource src = PrisonDoor.GetComponent<AudioSource>();
        if (src)
        {
            src.PlayOneShot(LockedSound);
        }
    }

    private IEnumerator ColorLamp()
    {
        yield return new WaitForSeconds(0.5f);
        if (CamLamp && CamLamp.material)
        {
            CamLamp.material.color = new Color(1f, 0f, 0f, 1f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Anything that is not the player is ignored, and so are repeat entries once the cell is
        // locked or already broken.
        if (!other.gameObject.CompareTag("Player") || Locked || StoppedStuff)
            return;

        Locked = true;
        Instantiate(NoiseOBJ, transform.position, transform.rotation);
        Instantiate(NoiseOBJ2, transform.position, transform.rotation);

        MeshCollider meshCollider = PrisonDoor.GetComponent<MeshCollider>();
        if (!meshCollider)
            return;
        // Convex is set here because a non-convex MeshCollider can't be used with a non-kinematic
        // Rigidbody, and the break-out in Update later makes the door's Rigidbody non-kinematic.
        meshCollider.convex = true;

        Animation anim = PrisonDoor.GetComponent<Animation>();
        if (!anim)
            return;
        anim.Play("prisondoorClose");

        AudioSource src = PrisonDoor.GetComponent<AudioSource>();
        if (src)
        {
            src.PlayOneShot(DoorClose);
        }
    }
}
