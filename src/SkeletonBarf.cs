/*
 * Controls a skeleton that wanders the NavMesh and vomits on the player. While patrolling, it
 * picks random points within 15 units and casts a 5.6-unit ray at the player. A hit starts
 * barfing: the agent is disabled, the skeleton turns toward the player, the barf collider is
 * enabled after 0.4 s, and patrolling resumes after 0.7 s. BarfScreenOccur raises a white screen
 * overlay whose alpha Update fades up quickly for 9 s, then slowly back down.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class SkeletonBarf : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animation anim;
    public bool patrolling;
    public bool barfing;
    public AudioClip barfClip;
    public AudioClip splashBarf;
    public Image barfScreen;
    public ParticleSystem barfEffect;
    public Transform rayPoint;
    public LayerMask layers;
    public Transform player;
    public Collider collider;
    public bool fadeBarf;
    public float valueBarfAlpha;

    private void Start()
    {
        RandomWaypoint();
    }

    private void Update()
    {
        // The skeleton picks a new point once it is within 1.6 units of the current one.
        if(patrolling && !agent.isStopped && agent.remainingDistance < 1.6f)
        {
            RandomWaypoint();
        }

        if(!patrolling)
        {
            if(barfing)
            {
                // Zeroing y keeps the turn in the horizontal plane.
                Vector3 pDir = player.position - transform.position; pDir.y = 0f;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(pDir), Time.deltaTime * 15f);
            }
        }
        else
        {
            anim.CrossFade("BarfSkeletonIdle");
            rayPoint.LookAt(player);

            if(Physics.Raycast(rayPoint.position, rayPoint.forward, out RaycastHit hit, 5.6f, layers))
            {
                // fadeBarf blocks a new barf while the overlay from the last one is still rising.
                if(hit.collider.gameObject.CompareTag("Player") && !fadeBarf && !barfing)
                {
                    patrolling = false;
                    barfing = true;
                    barfEffect.Play();
                    anim["BarfSkeletonBarfing"].speed = 1.5f;
                    anim.CrossFade("BarfSkeletonBarfing");
                    barfEffect.GetComponent<AudioSource>().PlayOneShot(barfClip);

                    StartCoroutine(TimerBackIdle());
                    StartCoroutine(BarfEffectStuff());

                    // TimerBackIdle re-enables the agent and resets the flags.
                    agent.enabled = false;
                }
            }

            // Near-zero speed while not barfing means the agent has stopped, so it gets a fresh
            // point.
            if(agent.velocity.sqrMagnitude < 0.0000000001f && !barfing)
            {
                RandomWaypoint();
            }
        }

        if(fadeBarf)
        {
            // Rising at 2.5 per second takes 0.4 s to reach 1; falling at 0.3 per second takes
            // about 3.3 s to get back to 0.
            if(valueBarfAlpha < 1f) valueBarfAlpha += Time.deltaTime * 2.5f;
        }
        else if(valueBarfAlpha > 0f)
        {
            valueBarfAlpha -= Time.deltaTime * 0.3f;
        }
        barfScreen.color = new Color(1f, 1f, 1f, valueBarfAlpha);
    }

    public void RandomWaypoint()
    {
        agent.SetDestination(PointSelect(15f));
    }

    public Vector3 PointSelect(float radius)
    {
        // Area mask -1 accepts every NavMesh area; the search radius equals the offset radius.
        NavMesh.SamplePosition(transform.position + Random.insideUnitSphere * radius, out NavMeshHit hit, radius, -1);
        return hit.position;
    }

    private IEnumerator BarfEffectStuff()
    {
        yield return new WaitForSeconds(0.4f);
        collider.enabled = true;
    }

    private IEnumerator TimerBackIdle()
    {
        yield return new WaitForSeconds(0.7f);
        patrolling = true; barfing = false; collider.enabled = false; barfEffect.Stop(); 
        agent.enabled = true;
    }

    public void BarfScreenOccur()
    {
        StartCoroutine(TimerBarfScreen());
        barfEffect.Stop();

        var Aud = barfEffect.GetComponent<AudioSource>();
        if(Aud) Aud.PlayOneShot(splashBarf);
    }

    private IEnumerator TimerBarfScreen()
    {
        fadeBarf = true; yield return new WaitForSeconds(9f); fadeBarf = false;
    }
}
