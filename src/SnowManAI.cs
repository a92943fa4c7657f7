/*
 * Runs a snowman that wanders the NavMesh and pelts the player. When SnowManLogic reports the
 * player in range and Interested is set, it stops, turns to the player, and throws a snowball
 * every TimerMaxThrow seconds. Snowball hits call HitSnowBall, which eventually freezes the player
 * and pauses interest for 10 s. Outside the test scene, Start disables it on lower difficulties or
 * early versions.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class SnowManAI : MonoBehaviour
{
    public NavMeshAgent Agent;
    public GameObject SnowBall;
    public Transform SnowBallThrowPoint;
    public SnowManLogic SML;
    public Transform Player;
    public ScreenEffects ScreenEffects;
    public float AmountOfTimesHit;
    public bool Interested = true;
    public Quaternion NewRotation;
    public Transform SnowManBody;
    public float DistanceWander = 20f;
    public float CloseDis = 8f;
    public float PRCT = 1.2f;
    public Vector3 CurTarget;
    public bool TestingScene;
    public float TimerThrow;
    public float TimerMaxThrow = 0.7f;
    public GameObject NavObstacle;
    public bool ItsOff;

    private void Start()
    {
        if(!TestingScene)
        {
            var CurDif = PlayerPrefs.GetInt("Diff");
            var CurVer = PlayerPrefs.GetInt("CURVERSION");
            // The snowman is off when Diff is 0–3 or CURVERSION is 0–2; it stays on only when
            // neither matches, for example Diff 4 with CURVERSION 3.
            bool switchedOff = (CurDif <= 3 && CurDif >= 0) || (CurVer >= 0 && CurVer <= 2);
            if(switchedOff)
            {
                // Returning here also skips the setup below, so NavObstacle stays active.
                var SnowMAI = GetComponent<SnowManAI>();
                if(!SnowMAI) return;
                SnowMAI.enabled = false;
                Agent.enabled = false;
                return;
            }
        }

        NavObstacle.SetActive(false);
        SnowManBody.localEulerAngles = new Vector3(-90f, 0f, 0f);
        WanderPointChoose();
    }

    private void Update()
    {
        if(ItsOff) { return; }
        // The pathPending check stops it re-picking before a requested path exists, while
        // remainingDistance is not yet meaningful.
        if(!Agent.pathPending && Agent.remainingDistance <= PRCT)
        {
            WanderPointChoose();
        }

        if(Interested && SML.WithinArea)
        {
            // Speed 0 holds it in place without clearing the path; it goes back to speed 2 once
            // the player leaves or interest drops.
            Agent.speed = 0f;
            var lookRotation = Quaternion.LookRotation(Player.transform.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 10f);

            TimerThrow += Time.deltaTime;
            // Example: with 0.7 the snowman throws about every 0.7 s while engaged, and the timer
            // restarts at zero whenever the else branch runs.
            if(TimerThrow < TimerMaxThrow) return;

            TimerThrow = 0f;
            GameObject ball = Instantiate(SnowBall, SnowBallThrowPoint.position, SnowBallThrowPoint.rotation);
            var snowRb = ball.GetComponent<Rigidbody>();
            if(!snowRb) return;

            snowRb.linearVelocity = Vector3.zero;
            snowRb.angularVelocity = Vector3.zero;
            // A fresh ball gets zeroed velocities and then an impulse of 15 along the throw
            // point's forward axis.
            snowRb.AddForce(SnowBallThrowPoint.forward * 15f, ForceMode.Impulse);
        }
        else
        {
            Agent.speed = 2f;
            TimerThrow = 0f;
        }
    }

    public void WanderPointChoose()
    {
        if(ItsOff) return;

        // Up to 20 random samples are tried, keeping the first NavMesh point at least CloseDis
        // away; if all fail, one more sample is taken with no distance check.
        for(var I = 0; I < 20; I++)
        {
            if(NavMesh.SamplePosition(transform.position + Random.insideUnitSphere * DistanceWander, out NavMeshHit hit, 5f, -1))
            {
                if(CloseDis <= Vector3.Distance(transform.position, hit.position))
                {
                    CurTarget = hit.position;
                    Agent.SetDestination(hit.position);
                    return;
                }
            }
        }
        NavMesh.SamplePosition(transform.position + Random.insideUnitSphere * DistanceWander, out NavMeshHit h, 5f, -1);
        CurTarget = h.position;
        Agent.SetDestination(h.position);
    }

    public void HitSnowBall()
    {
        ScreenEffects.FreezeVolume += 0.6f;

        // The counter counts hits one to six, so the seventh hit since the last reset freezes the
        // player, zeroes the count and pauses interest.
        if(AmountOfTimesHit == 6f)
        {
            AmountOfTimesHit = 0;
            ScreenEffects.FrozePlayer();
            Interested = false;
            StartCoroutine(TimerInterestedAgain());
        }
        else
        {
            AmountOfTimesHit += 1;
        }
    }

    private IEnumerator TimerInterestedAgain()
    {
        yield return new WaitForSeconds(10);
        Interested = true;
    }
}
