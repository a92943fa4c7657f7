/*
 * Runs a sauna door, its handle bar and a steam switch through public interaction methods.
 * HandleModify toggles PutHandle, which locks the door, so OpenDoor plays the locked animation
 * instead of opening it. RemoveHandle knocks the handle off as a physics object and forces the
 * door open. ModifySwitch toggles the steam, while Update fades the steam sound and lets the
 * player pass through the door colliders while the door animates.
 */
using UnityEngine;
using UnityEngine.AI;

public class Sauna : MonoBehaviour
{
    public GameObject Door;
    public Collider Player;
    public Collider PlayerH;
    public bool Closed = true, PutHandle;
    public GameObject Handle;

    public AudioClip DoorOpen, DoorClose, DoorLocked;
    public AudioClip SmashSound, Handle1;
    public GameObject Switch; public bool SwitchOn;

    // STEAM
    public ParticleSystem SteamSauna;
    public float CurrentValSauna;
    public AudioSource SaunaSteamSound;
    public float SpeedSteamSound = 1.5f;
    public SaunaDeath Sdeath;

    void Update()
    {
        // The volume is set from last frame's value before MoveTowards updates it. Example: with
        // SpeedSteamSound 1.5, going from 0 to 0.4 takes about 0.27 seconds.
        if (SaunaSteamSound) SaunaSteamSound.volume = CurrentValSauna;
        CurrentValSauna = Mathf.MoveTowards(CurrentValSauna,
            SwitchOn ? 0.4f : 0f, SpeedSteamSound * Time.deltaTime);

        if (!Door) return;

        var anim = Door.GetComponent<Animation>();
        // While the open or close clip plays, collisions between the door colliders and both
        // player colliders are ignored; passing false once the clip stops turns them back on.
        bool doorMoving = anim && (anim.IsPlaying("InnerdoorOpen_0") || anim.IsPlaying("InnerdoorClose_0"));

        Collider[] doorParts = new Collider[]
        {
            Door.GetComponent<MeshCollider>(),
            Door.GetComponent<BoxCollider>()
        };
        foreach (var c in doorParts)
        {
            if (!c) continue;
            if (Player) Physics.IgnoreCollision(c, Player, doorMoving);
            if (PlayerH) Physics.IgnoreCollision(c, PlayerH, doorMoving);
        }
    }

    void PlayOn(GameObject target, string clip)
    {
        if (!target) return;
        var a = target.GetComponent<Animation>();
        if (a) a.Play(clip);
    }
    void DoorSound(AudioClip clip)
    {
        if (!Door || !clip) return;
        var src = Door.GetComponent<AudioSource>();
        if (src) src.PlayOneShot(clip);
    }
    void SetCarving(bool carving)
    {
        if (!Door) return;
        var obstacle = Door.GetComponent<NavMeshObstacle>();
        if (obstacle) obstacle.carving = carving;
    }

    public void HandleModify()
    {
        if (!PutHandle)
        {
            PlayOn(Handle, "BastuBomNer");
            DoorSound(Handle1);
            PutHandle = true;
            // Carving on the door's NavMeshObstacle is turned on only if a grandparent is inside
            // the sauna when the handle goes down.
            if (Sdeath && (Sdeath.GrannyIn || Sdeath.GrandpaIn))
                SetCarving(true);
        }
        else
        {
            PlayOn(Handle, "BastuBomUpp");
            PutHandle = false;
            SetCarving(false);
        }
    }

    public void ModifySwitch()
    {
        SwitchOn = !SwitchOn;
        PlayOn(Switch, SwitchOn ? "BastuSpakOn" : "BastuSpakOff");

        if (Switch)
        {
            var s = Switch.GetComponent<AudioSource>();
            if (s) s.Play();
        }

        if (SwitchOn)
        {
            // Turning the steam on restarts the volume fade from 0.
            CurrentValSauna = 0;
            if (SteamSauna) SteamSauna.Play();
        }
        else
        {
            if (SteamSauna) SteamSauna.Stop();
        }
    }

    public void RemoveHandle()
    {
        // Removing the handle unlocks the door, turns carving off and opens the door, whatever
        // Closed was.
        PutHandle = false;
        SetCarving(false);

        if (Handle)
        {
            var hAnim = Handle.GetComponent<Animation>();
            if (hAnim) hAnim.enabled = false;

            var rb = Handle.GetComponent<Rigidbody>();
            if (rb)
            {
                rb.isKinematic = false;
                rb.AddForce(Vector3.forward * 4f, ForceMode.Force);
            }
            Handle.name = "HandleRemoved";
            if (SmashSound) AudioSource.PlayClipAtPoint(SmashSound, Handle.transform.position);
        }

        PlayOn(Door, "InnerdoorOpen_0");
        Closed = false;
        DoorSound(DoorOpen);
    }

    /// <summary>
    /// An open door closes; a closed, unlocked door opens; a closed door with the handle down only
    /// plays the locked animation and sound.
    /// </summary>
    public void OpenDoor()
    {
        if (!Closed)
        {
            PlayOn(Door, "InnerdoorClose_0");
            Closed = true;
            DoorSound(DoorClose);
        }
        else if (!PutHandle)
        {
            PlayOn(Door, "InnerdoorOpen_0");
            Closed = false;
            DoorSound(DoorOpen);
        }
        else
        {
            PlayOn(Door, "InnerdoorLocked_0");
            DoorSound(DoorLocked);
        }
    }
}
