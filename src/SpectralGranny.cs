using UnityEngine;
using UnityEngine.AI;
using System.Collections;
/// <summary>
/// Spectral enemy that slides in, wanders the NavMesh and lunges every LungeTimerMax seconds. While
/// lunging it kills granny, grandpa or the player on contact.
/// </summary>
public class SpectralGranny : MonoBehaviour
{
    public NavMeshAgent Agent;
    public float WanderRadius = 25;
    public float WanderSpeed = 3;
    public float LungeSpeed = 12;
    public float LungeRadius = 10;
    private float LungeTimer;
    public float LungeTimerMax = 10;
    public bool IsLunging;
    public Animation Anim;
    public float TimerScream = 0.35f;
    public AudioSource ScreamSpec;
    public bool CanKill;
    public float IntroMoveSpeed = 1;
    public EnemyController EC;
    public PlayerStatus PS;
    public Transform GrannyPos;
    public GameObject GrannyP;

    // Slide in along the local z axis, then start wandering on the NavMesh.
    IEnumerator Start()
    {
        // The agent stays disabled while the intro Lerp runs.
        Agent.enabled = false;

        Vector3 introStart = transform.localPosition;
        Vector3 introEnd = introStart;
        // Only local z changes; x and y keep their start values.
        introEnd.z = -44.4f;

        float introT = 0f;
        while (introT < 1f)
        {
            // An IntroMoveSpeed of 1 gives a one-second slide; 0.5 gives two seconds.
            introT += Time.deltaTime * IntroMoveSpeed;
            transform.localPosition = Vector3.Lerp(introStart, introEnd, Mathf.Clamp01(introT));
            yield return null;
        }

        if (!Agent) yield break;
        Agent.enabled = true;
        Agent.speed = WanderSpeed;
        ChooseWaypoint();
    }

    void Update()
    {
        // Nothing runs until the intro has finished and enabled the agent.
        if (!Agent.enabled) return;
        LungeTimer += Time.deltaTime;

        if (!IsLunging)
        {
            Anim["SpectralGranny_Wander"].speed = 0.2f;
            Anim.CrossFade("SpectralGranny_Wander");
            CanKill = false;

            // The timer keeps counting during a lunge and resets at StartLunge, so lunges start
            // every LungeTimerMax seconds (10 by default).
            if (LungeTimerMax <= LungeTimer)
            {
                StartLunge();
                return;
            }

            // The pathPending check keeps remainingDistance from being read before a path exists.
            if (!Agent.pathPending && Agent.remainingDistance <= 1.5)
                ChooseWaypoint();
        }
        else if (!Agent.pathPending && Agent.remainingDistance <= 1)
        {
            IsLunging = false;
            Agent.speed = WanderSpeed;
            ChooseWaypoint();
        }
    }

    // While lunging, kills Granny, Grandpa or the player on contact.
    void OnTriggerStay(Collider other)
    {
        // CanKill is set only after the scream delay. Each kill clears it until the next lunge
        // sets it again.
        if (!CanKill) return;

        string otherTag = other.gameObject.tag;

        if (otherTag == "granny" && !EC.GrannyKilled)
        {
            EC.GrannyDeathS();
            CanKill = false;
        }

        if (otherTag == "granpa" && !EC.GrandpaKilled)
        {
            EC.GrandpaDeathS();
            CanKill = false;
        }

        if (otherTag == "Player")
        {
            PlayerStatus PSS = PS ? PS.GetComponent<PlayerStatus>() : null;
            if (PSS) { PSS.NormalDeath(); CanKill = false; }
        }
    }

    // Move the agent to a random NavMesh position within WanderRadius.
    public void ChooseWaypoint()
    {
        NavMeshHit hit;

        // A random point within WanderRadius is snapped to the nearest NavMesh within the same
        // radius, on all areas (-1).
        NavMesh.SamplePosition(transform.position + Random.insideUnitSphere * WanderRadius, out hit, WanderRadius, -1);

        Agent.SetDestination(hit.position);
    }

    // Begin the lunge: play the lunge clip, reset the timer and start the scream delay.
    public void StartLunge()
    {
        Anim.CrossFade("SpectralGranny_Forward");
        LungeTimer = 0;
        IsLunging = true;

        StartCoroutine(SpectralNoiseLunge());
    }

    // Pick a lunge target by sampling the NavMesh at a point biased toward the spectral granny's forward.
    private Vector3 LungePoint()
    {
        // Adding forward*2 to a point inside the unit sphere keeps the direction within 30 degrees
        // of forward (asin(1/2)).
        Vector3 direction = (Random.insideUnitSphere + transform.forward * 2).normalized;
        // With LungeRadius 10, the probe point is 18 units out and is searched within 20.
        Vector3 raycastPoint = transform.position + direction * (LungeRadius * 1.8f);

        NavMeshHit point;

        NavMesh.SamplePosition(raycastPoint, out point, LungeRadius + LungeRadius, -1);

        return point.position;
    }

    // Wait for the scream delay, then trigger the scream, push the agent
    // toward its new lunge target at LungeSpeed, and arm the kill trigger.
    IEnumerator SpectralNoiseLunge()
    {
        yield return new WaitForSeconds(TimerScream);
        if (!ScreamSpec) yield break;
        ScreamSpec.Play();
        // The speed rises only after the scream delay, so the wander pace continues for
        // TimerScream seconds.
        Agent.speed = LungeSpeed;

        // 5% roll each lunge: target GrannyPos while GrannyP is active.
        Vector3 target = (Random.Range(0f, 100f) < 5f && GrannyP.activeSelf) ? GrannyPos.transform.position : LungePoint();
        Agent.SetDestination(target);
        // A lunge ended early on the old wander path is taken up again toward the new target.
        IsLunging = CanKill = true;
    }
}
