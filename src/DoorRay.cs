/*
 * Casts a ray forward from this object each frame and, when it hits an object that matches one of
 * the interaction cases by name or component, shows the Ring prompt and acts on that object once
 * an interact press is pending. Update sets buttonClicked from the key, runs the raycast and calls
 * Interact. Interact returns true for an interactable target, which keeps the ring visible; on
 * false, Update hides the ring and drops the pending press. Most actions go through Ready, which
 * consumes the press, so one press triggers one action. Many actions rename the hit object, so no
 * name case matches it on later frames.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
public class DoorRay : MonoBehaviour
{
    /// <summary>
    /// Interact runs OpenAction for these names and treats the same name with a trailing "2" as the
    /// closing case.
    /// </summary>
    static readonly HashSet<string> OpenNames = new HashSet<string>
    {
        "Innerdoor", "Drawer", "GarderobDoor", "ClosetDoorR", "ClosetDoorL", "KitchenDoor", "FridgeDoor", "SmallDoor", "SmallDrawer", "Motorhuv", "MetalLockerDoor", "MeatDoor", "CabinetOldHouseClosed", "OldHouseWoodenDoor", "SpiderAtticDoor", "OuthouseDoor", "PlayHouseDoor", "Baklucka", "StealDoor"
    };
    /// <summary>
    /// Filled by the raycast in Update and read by HitGO, Hit and Interact in the same frame; it
    /// only describes a real target after a successful Raycast.
    /// </summary>
    RaycastHit hit;
    public float RaycastDis = 5f;
    public GameObject Ring;
    /// <summary>
    /// Pending interact request, consumed by Ready or the ButtonSecretDoor case. Update clears it
    /// whenever nothing interactable is hit, so a press can't be held for a later target.
    /// </summary>
    public bool buttonClicked;
    public GameObject Player;
    public PickRay PickRay;
    public PlayerStatus PlayerStatus;
    public ObjectsManager OM;
    public KeyCode InteractKey;
    public ScreenEffects ScreenEffects;
    public WindowJumping WJ;
    public GameObject NoiseGranny, NoiseGrandpa, MicroSparks;
    public Transform NoiseSPWMicro, NoiseSPLoudBell, NoiseSPToilet;
    public AudioSource Audio;
    public AudioClip ClosedDoor, SteelClosed, PickFlashlight;
    public Elevator Elevator;
    public GuillotineAnim GA;
    public Sauna Sauna;
    public PrisonCaptureTrigger PrisonCaptureTrigger;
    public GameObject Bomb1, Bomb2;
    public FlashLightManager FLM;
    GameObject HitGO => hit.collider.gameObject;
    /// <summary>
    /// Looks up the component on the collider's own object, so each case relies on the hit object
    /// carrying the component it uses.
    /// </summary>
    T Hit<T>() where T : Component => hit.collider.GetComponent<T>();
    /// <summary>
    /// Shows the prompt ring and hides the item highlight on every frame a target is aimed at.
    /// Returns true only on a frame with a pending press, and clears that press so the action runs
    /// once.
    /// </summary>
    bool Ready()
    {
        PickRay.T_HighlightItem.SetActive(false);
        Ring.SetActive(true);
        if (!buttonClicked) return false;
        buttonClicked = false;
        return true;
    }
    /// <summary>
    /// Spawns a noise prefab at the spawn point's position and rotation.
    /// </summary>
    void Noise(GameObject prefab, Transform at) => Instantiate(prefab, at.position, at.rotation);
    /// <summary>
    /// Plays the clip on the hit object and renames it to "OpenedObject", a name Interact doesn't
    /// handle, so the object is no longer offered. The sound flag plays the hit object's own
    /// AudioSource.
    /// </summary>
    void OpenWithAnim(string clip, bool sound)
    {
        Hit<Animation>().Play(clip);
        HitGO.name = "OpenedObject";
        if (sound) Hit<AudioSource>().Play();
    }
    void Update()
    {
        if (Paused.IsPaused) return;
        FallingHolder fall = Player.GetComponent<FallingHolder>();
        // The key only registers while the ring is already visible, which means the previous frame
        // found a target, and while the player isn't falling, window-jumping or jumpscared.
        if (Input.GetKeyDown(InteractKey) && Ring.activeSelf && !Paused.IsPaused && !fall.isFalling && !WJ.IsJumping && !PlayerStatus.IsJumpscared)
            buttonClicked = true;
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Debug.DrawRay(transform.position, forward * RaycastDis, Color.red);
        // The conditions short-circuit, so Interact only runs after a real hit. A valid target
        // returns early to keep the ring up; every other path falls through to hide it and clear
        // the pending press.
        if (Physics.Raycast(transform.position, forward, out hit, RaycastDis) && !fall.isFalling && !fall.isLanding && !WJ.IsJumping && !PlayerStatus.IsJumpscared && Interact())
            return;
        Ring.SetActive(false);
        buttonClicked = false;
    }
    /// <summary>
    /// Checks run in order: the open/close name set, the name switch, then the Present and
    /// MonitorSubBasement components, then the bell, toilet and flashlight names. A switch case
    /// that breaks because its target is busy falls through to these later checks and otherwise
    /// returns false.
    /// </summary>
    bool Interact()
    {
        string name = HitGO.name;
        if (OpenNames.Contains(name))
        {
            if (Ready()) { Hit<AnimatedStuff>().OpenAction(); Ring.SetActive(false); }
            return true;
        }
        // Example: "FridgeDoor2" minus its last character is "FridgeDoor", which is in the set, so
        // CloseAction runs.
        if (name.EndsWith("2") && OpenNames.Contains(name.Substring(0, name.Length - 1)))
        {
            if (Ready()) { Hit<AnimatedStuff>().CloseAction(); Ring.SetActive(false); }
            return true;
        }
        switch (name)
        {
            case "GuillotineHandle":
                // Cases guarded by an animation check only count as interactable while nothing is
                // playing, so the ring vanishes mid-animation and a press can't restart it.
                if (!GA.anim.isPlaying) { if (Ready()) { GA.Start1(); Ring.SetActive(false); } return true; }
                break;
            case "PlayHouseDoorLocked":
                if (Hit<PlayHouseDoor>().AttemptOpen) { if (Ready()) { Hit<PlayHouseDoor>().AttemptLock(); Ring.SetActive(false); } return true; }
                break;
            case "Backdoor":
                if (!Hit<Animation>().isPlaying) { if (Ready()) { Hit<BackdoorManage>().LockedAttempt(); Ring.SetActive(false); } return true; }
                break;
            case "InnerdoorVind":
                if (!Hit<Animation>().isPlaying) { if (Ready()) { Hit<AtticDoorManage>().LockedAttempt(); Ring.SetActive(false); } return true; }
                break;
            case "SmallDoorRemote":
                if (!Hit<Animation>().isPlaying) { if (Ready()) { Hit<Animation>().Play("SmallDoorLocked"); Hit<AudioSource>().PlayOneShot(ClosedDoor); Ring.SetActive(false); } return true; }
                break;
            case "StealDoorLocked":
                if (!Hit<Animation>().isPlaying) { if (Ready()) { Hit<Animation>().Play("InnerdoorLocked_3"); Hit<AudioSource>().PlayOneShot(SteelClosed); Ring.SetActive(false); } return true; }
                break;
            case "CarDoorInteract":
                // Hands the car door over to physics. The mesh collider is made convex because
                // Unity requires convex mesh colliders on non-kinematic rigidbodies. The rename
                // and the Door layer stop this case from firing again.
                if (Ready()) { Hit<Rigidbody>().isKinematic = false; Hit<AudioSource>().Play(); Hit<MeshCollider>().convex = true; HitGO.name = "Interacted"; HitGO.layer = LayerMask.NameToLayer("Door"); Ring.SetActive(false); } return true;
            case "LockerDoorSpiderCellar": if (Ready()) { OpenWithAnim("spiderCellarLuckaOpen", true); Ring.SetActive(false); } return true;
            case "GloveCompartment": if (Ready()) { OpenWithAnim("handskfackOpen", true); Ring.SetActive(false); } return true;
            // An inline version of Ready: it finds the trigger by object name and calls it before
            // playing the button animation, which has no sound.
            case "ButtonSecretDoor":
                PickRay.T_HighlightItem.SetActive(false);
                Ring.SetActive(true);
                if (!buttonClicked) return true;
                GameObject.Find("TriggerPushDoor").GetComponent<PushSecretDoorTrigger>().ClickButton();
                buttonClicked = false;
                OpenWithAnim("secretDoorButton", false);
                Ring.SetActive(false);
                return true;
            case "TunnelLock": if (Ready()) { OpenWithAnim("TunnelLock", true); Ring.SetActive(false); } return true;
            case "GridBackyardMove": if (Ready()) { OpenWithAnim("GallerHole", true); Ring.SetActive(false); } return true;
            case "NestDoor": if (Ready()) { OpenWithAnim("BurDoorOpen", true); Ring.SetActive(false); } return true;
            case "MicroDoor":
                if (Ready()) { Hit<Animation>().Play("MicroDoorOpen"); MicroSparks.SetActive(true); Noise(NoiseGranny, NoiseSPWMicro); HitGO.name = "OpenedObject"; Ring.SetActive(false); } return true;
            case "FanCollider":
                if (Hit<FanCollider>().Interactable) { if (Ready()) { Hit<FanCollider>().Hurt(); Ring.SetActive(false); } return true; }
                break;
            case "ColliderBirdNest":
                if (!ScreenEffects.Hurt) { if (Ready()) { hit.collider.GetComponentInParent<CrowManage>().AttemptSteal(); Ring.SetActive(false); } return true; }
                break;
            case "Window":
                CrouchHolder crouch = Player.GetComponent<CrouchHolder>();
                // The window can only be used while the player is standing and no crouch animation
                // is playing; WentOutside picks the jump direction.
                if (!crouch.Anim.isPlaying && !crouch.IsCrouched)
                {
                    if (Ready()) { if (WJ.WentOutside) WJ.JumpInside(); else WJ.JumpOutside(); Ring.SetActive(false); }
                    return true;
                }
                break;
            case "ElevatorButtonCall":
                if (!Elevator.ElevatorAnim.isPlaying && !Elevator.ElevatorDoor.isPlaying)
                {
                    // The call button leaves the ring up. AttemptUseElevator still refuses to ride
                    // while the doors are open.
                    if (Ready()) { Hit<Animation>().Play("HissKnappPress"); Elevator.AttemptUseElevator(); }
                    return true;
                }
                break;
            case "ElevatorButtonCallDown":
                if (!Elevator.ElevatorAnim.isPlaying && !Elevator.ElevatorDoor.isPlaying && Elevator.IsUp)
                {
                    // Only offered while the elevator is up, but DownNow itself doesn't check
                    // whether the doors are closed.
                    if (Ready()) { Hit<Animation>().Play("HissKnappPress"); Elevator.DownNow(); }
                    return true;
                }
                break;
            case "ElevatorDoor1":
                if (!Elevator.ElevatorAnim.isPlaying && !Elevator.ElevatorDoor.isPlaying)
                {
                    // Toggles the doors: closes them when open and opens them when closed.
                    if (Ready()) { if (!Elevator.ClosedLift) Elevator.CloseElevator(); else Elevator.OpenElevator(); Ring.SetActive(false); }
                    return true;
                }
                break;
            case "1_CoffinLockSpiderCellar1":
            case "1_CoffinLockSpiderCellar2":
                // Both coffin locks share one case, and the last character picks the lock. If
                // OM.NumberChoosen isn't this lock's number, this lock's bomb is activated.
                // Example: opening lock 2 while NumberChoosen is 1 activates Bomb2.
                bool first = name.EndsWith("1");
                if (Ready()) { Hit<Animation>().Play(first ? "CoffinLock1Open" : "CoffinLock2Open"); HitGO.name = "CoffinOpened"; Hit<AudioSource>().Play(); if (OM.NumberChoosen != (first ? 1 : 2)) (first ? Bomb1 : Bomb2).SetActive(true); }
                return true;
            case "BastuDoor":
                if (!Sauna.Door.GetComponent<Animation>().isPlaying && !Sauna.Handle.GetComponent<Animation>().isPlaying)
                {
                    if (Ready()) { Sauna.OpenDoor(); Ring.SetActive(false); }
                    return true;
                }
                break;
            case "BastuBom":
                // The handle is only offered while the sauna is closed and neither door nor handle
                // is animating.
                if (!Sauna.Door.GetComponent<Animation>().isPlaying && !Sauna.Handle.GetComponent<Animation>().isPlaying && Sauna.Closed)
                {
                    if (Ready()) { Sauna.HandleModify(); Ring.SetActive(false); }
                    return true;
                }
                break;
            case "BastuSpak":
                if (!Sauna.Switch.GetComponent<Animation>().isPlaying)
                {
                    if (Ready()) { Sauna.ModifySwitch(); Ring.SetActive(false); }
                    return true;
                }
                break;
            case "prisonDoor":
                // Offered only while the prison door is locked, not animating and StoppedStuff is
                // false.
                if (!PrisonCaptureTrigger.PrisonDoor.GetComponent<Animation>().isPlaying && PrisonCaptureTrigger.Locked && !PrisonCaptureTrigger.StoppedStuff)
                {
                    if (Ready()) { PrisonCaptureTrigger.AttemptOpen(); Ring.SetActive(false); }
                    return true;
                }
                break;
            case "Sprint1":
                if (PrisonCaptureTrigger.Locked) { if (Ready()) { Hit<Animation>().Play("sprintAnim"); HitGO.name = "InteractedSprint"; Ring.SetActive(false); } return true; }
                break;
            case "PresentOpenable": if (Ready()) { Hit<OpenPresent>().RandomGift(); Ring.SetActive(false); } return true;
            case "EggEasterInteractable": if (Ready()) { Hit<EasterEgg>().StartEggBumping(); Ring.SetActive(false); } return true;
        }
        // Reached by any name not handled above, and by a switch case that was blocked. A Present
        // that is still fading is not offered.
        Present present = HitGO.GetComponent<Present>();
        if (present && !present.Fading)
        { if (Ready()) { Hit<Present>().UnwrapGift(); Ring.SetActive(false); } return true; }
        MonitorSubBasement mon = HitGO.GetComponent<MonitorSubBasement>();
        if (mon && !mon.Audio.isPlaying)
        { if (Ready()) { Hit<MonitorSubBasement>().HitSwitch(); Ring.SetActive(false); } return true; }
        // The playing-sound check blocks a new ring while the bell is still sounding. The clip is
        // slowed to 0.85 speed, and both noise prefabs spawn at the bell's spawn point.
        if (name == "BellNoisyInteractive" && !HitGO.GetComponent<AudioSource>().isPlaying)
        {
            if (Ready()) { Hit<Animation>().Play("Klocka"); Hit<Animation>()["Klocka"].speed = 0.85f; HitGO.GetComponent<AudioSource>().Play(); Noise(NoiseGrandpa, NoiseSPLoudBell); Noise(NoiseGranny, NoiseSPLoudBell); Ring.SetActive(false); }
            return true;
        }
        if (name == "ToiletNoisyFlushCollider" && !HitGO.GetComponent<AudioSource>().isPlaying)
        {
            if (Ready()) { HitGO.GetComponent<AudioSource>().Play(); Noise(NoiseGrandpa, NoiseSPToilet); Noise(NoiseGranny, NoiseSPToilet); Ring.SetActive(false); }
            return true;
        }
        if (name == "FlashLightOnTable")
        {
            // Hides the flashlight on the table and enables the one in hand.
            if (Ready()) { Ring.SetActive(false); Audio.PlayOneShot(PickFlashlight); HitGO.SetActive(false); FLM.InHandFlashLight.SetActive(true); }
            return true;
        }
        return false;
    }
    void HandleButtonClick() { buttonClicked = true; }
}
