/*
 * Controls a patrolling robot enemy that walks random waypoints on a NavMeshAgent. Each frame it
 * checks whether the player is on its camera's screen, within range and in direct sight. Once it
 * spots the player it stops, turns to face them and plays its shoot animation at a fixed interval
 * while it keeps sight. After a set time without sight it gives up and goes back to patrolling. It
 * also opens certain doors in front of it, and KillRobot ends all of this permanently.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AI_RobotEnemy : MonoBehaviour
{
    //FIELD OF VIEW
    public Camera CameraView;
    public float ViewRange = 100;
    public GameObject Player;
    public bool IsChasing;
    public bool Seeing;
    public float TimerStopVision;
    public float MaxVisionConvinced = 4;

    //VOICE
    public AudioSource Talk;
    public AudioClip[] YappingClips;
    //-----
    //WAYPOINTS
    public List<Transform> Waypoints;
    public int WaypointNumb;
    public int CurrentWaypoint;
    public Vector3 CurrentTarget;
    public float SquareMagnitude;
    public PlayerStatus PlayerStatus;

    public bool PlayerSpotted;

    public GameObject NoiseObjGranny;

    public LayerMask ExLayer;
    public Transform OpenDoorRay;
    //MOVEMENT
    public NavMeshAgent Agent;
    public Animation Anim;
    public AnimationClip Patrol;
    public AnimationClip Shoot;
    public float TimerShoot;
    public float TimerStopShoot = 1.5f;
    public Transform Spawn;

    //Game Data
    public bool Dead;
    public GameObject DeadNoise;
    public AudioClip BeepGo;
    //------------
    public GameObject PL;


    void Start()
    {
        // The robot always starts at Spawn, whatever its scene position, and heads to a random
        // waypoint.
        transform.position = Spawn.position;
        Agent.enabled = true;
        ChooseWaypoint();
    }

    void Update()
    {
        if (!Dead)
        {
            var src = GetComponent<AudioSource>();
            // While PL is inactive the robot's audio is disabled and the agent is stopped, but
            // patrol and vision logic still run.
            if (PL.activeSelf)
            {
                src.enabled = true;
                Agent.isStopped = false;
            }
            else
            {
                src.enabled = false;
                Agent.isStopped = true;
            }
            if (!IsChasing)
            {
                Agent.speed = 3;
                Anim.Play(Patrol.name);
                if (Agent.enabled)
                {
                    Agent.destination = CurrentTarget;
                }
                // A new waypoint is picked once the robot is within 3 units of its destination.
                if (Vector3.Distance(transform.position, Agent.destination) <= 3f)
                {
                    ChooseWaypoint();
                }
            }
            else
            {
                Agent.speed = 0;
                Vector3 direction = Player.transform.position - this.transform.position;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 15);
                // The shot interval only advances while the robot sees the player and is not
                // mid-shot; with TimerStopShoot at 1.5, a shot plays after 1.5 s of sight.
                if(!Anim.IsPlaying(Shoot.name) && Seeing)
                {
                    TimerShoot += Time.deltaTime;
                }
                if(TimerShoot >= TimerStopShoot)
                {
                    TimerShoot = 0;
                    Anim.Play(Shoot.name);
                }
            }
        }
        if (Dead) { return; }
        // Squared distance, so ViewRange is compared against a squared value; the default 100
        // means a 10-unit range.
        SquareMagnitude = (Player.transform.position - this.transform.position).sqrMagnitude;
        // field of vision shenanigans
        if (!Player || !CameraView) { return; }
        var screenPoint = CameraView.WorldToViewportPoint(Player.transform.position);
        // Viewport z above 0 means the player is in front of the camera, and x and y strictly
        // between 0 and 1 means inside the frame.
        var OnScreen = screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1;
        RaycastHit Hit;
        var lineHit = Physics.Linecast(CameraView.transform.position, Player.transform.position, out Hit);
        // The linecast must hit the player's own collider first, so any collider in between blocks
        // sight.
        if (lineHit && Hit.collider.CompareTag("Player"))
        {
            if (SquareMagnitude < ViewRange && OnScreen)
            {

                // The yap sound and noise object fire only on the frame a chase begins, not on
                // every frame of sight.
                if (!IsChasing)
                {
                    int index = Random.Range(0, YappingClips.Length);
                    Instantiate(NoiseObjGranny, gameObject.transform.position, gameObject.transform.rotation);
                    Talk.PlayOneShot(YappingClips[index]);
                }
                IsChasing = true;
                Seeing = true;
            }
            else
            {
                Seeing = false;
            }
        }
        else
        {
            // Blocked sight clears Seeing, as being out of range or off screen does above.
            Seeing = false;
        }
        // Objects on ExLayer within 4.5 units ahead of OpenDoorRay are opened when their name
        // matches one of the door names.
        var DoorRay = Physics.Raycast(OpenDoorRay.position, OpenDoorRay.TransformDirection(Vector3.forward), out Hit, 4.5f, ExLayer);
        if(DoorRay)
        {
            string nameobj = Hit.collider.gameObject.name;
            if(nameobj == "Innerdoor" || nameobj == "SmallDoor" || nameobj == "MeatDoor" || nameobj == "OldHouseWoodenDoor")
            {
                Hit.collider.GetComponent<AnimatedStuff>().OpenAction();
            }
        }
        if (IsChasing)
        {
            if (Seeing)
            {
                TimerStopVision = 0;
            }
            else
            {
                // Sight must be lost for MaxVisionConvinced seconds in a row, 4 by default; any
                // frame of sight resets the count.
                TimerStopVision += Time.deltaTime;
                if (TimerStopVision >= MaxVisionConvinced)
                {
                    TimerStopVision = 0;
                    IsChasing = false;
                    Talk.PlayOneShot(BeepGo);
                }
            }
        }
    }

    /// <summary>
    /// Calling this again does nothing; the first call plays the die animation, shows DeadNoise and
    /// disables the agent so Update stops driving it.
    /// </summary>
    public void KillRobot()
    {
        if(Dead)
        {
            return;
        }
        Dead = true;
        Anim.Play("die");
        DeadNoise.SetActive(true);
        Agent.enabled = false;
        var src = GetComponent<AudioSource>();
        // Muting the audio and moving the object to the Default layer happen only when an
        // AudioSource is found.
        if (src)
        {
            src.volume = 0;
            gameObject.layer = LayerMask.NameToLayer("Default");
        }
    }

    public void ChooseWaypoint()
    {
        // Redraws until the index differs from the previous one; a null waypoint still becomes
        // CurrentWaypoint but leaves CurrentTarget unchanged.
        do
        {
            WaypointNumb = Random.Range(0, Waypoints.Count);
        }
        while (WaypointNumb == CurrentWaypoint);
        CurrentWaypoint = WaypointNumb;
        if (Waypoints[WaypointNumb] != null)
        {
            CurrentTarget = Waypoints[WaypointNumb].position;
        }
    }
}
