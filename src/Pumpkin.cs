/*
 * Runs a wandering pumpkin that can be knocked into the air and then recovers. While patrolling,
 * Update picks a new random NavMesh point within 25 units whenever the agent gets within 1.6 units
 * of its destination, and it keeps the walk animation playing. Touching a Player, granny, granpa
 * or Item-layer collider calls TriggerLaunch. That disables the agent, turns the pumpkin into a
 * solid non-kinematic body on the Item layer and flings it upward. After hitsNeeded collisions,
 * RecoverAndStandUp brakes it to a stop, restores the agent, the trigger collider and the Default
 * layer, and resumes patrolling.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class Pumpkin : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animation animPumpkin;
    public float forceLaunch;
    public float hitCount;
    public float hitsNeeded;
    public bool patrolling = true;
    public bool launched;
    public AudioClip fartClip;

    void Start()
    {
        RandomWaypoint();
    }

    void Update()
    {
        if (!agent.isOnNavMesh || !patrolling)
        {
            return;
        }

        if (!agent.isStopped && agent.remainingDistance < 1.6f)
        {
            RandomWaypoint();
        }

        if (patrolling && !animPumpkin.IsPlaying("WalkPumpkin"))
        {
            animPumpkin.CrossFade("WalkPumpkin");
        }
    }

    public void RandomWaypoint()
    {
        agent.SetDestination(PointSelect(25f));
    }

    public Vector3 PointSelect(float radius)
    {
        // Samples a random point inside a sphere of the given radius and snaps it to the nearest
        // NavMesh position within that radius. The area mask -1 has every bit set, so all areas
        // are searched.
        NavMesh.SamplePosition(transform.position + Random.insideUnitSphere * radius, out NavMeshHit hit, radius, -1);
        return hit.position;
    }

    public void TriggerLaunch()
    {
        // This guard stops repeated triggers during flight from launching again or resetting
        // hitCount.
        if (launched)
            return;

        patrolling = false;
        launched = true;
        hitCount = 0f;
        agent.enabled = false;
        // While on the Item layer, this pumpkin can launch other pumpkins it touches, because
        // their OnTriggerEnter reacts to Item-layer objects.
        gameObject.layer = LayerMask.NameToLayer("Item");

        Collider col = GetComponent<Collider>();
        if (!col)
            return;
        col.isTrigger = false;

        Rigidbody rb = GetComponent<Rigidbody>();
        if (!rb)
            return;
        rb.isKinematic = false;

        Vector3 launchDir = Random.onUnitSphere;
        // Clamping y to the range 0.2–0.6 keeps the throw upward. The vector is not renormalized,
        // so the speed varies around forceLaunch. For example, (0.9, -0.4, 0.1) becomes (0.9, 0.2,
        // 0.1), which gives about 0.93 × forceLaunch.
        launchDir.y = Mathf.Clamp(launchDir.y, 0.2f, 0.6f);
        rb.AddForce(launchDir * forceLaunch, ForceMode.VelocityChange);

        animPumpkin.Play("PumpkinIdleLaunch");

        AudioSource audioSource = GetComponent<AudioSource>();
        if (!audioSource)
            return;
        audioSource.Play();
        AudioSource.PlayClipAtPoint(fartClip, transform.position);
    }

    private void OnTriggerEnter(Collider other)
    {
        GameObject go = other.gameObject;
        if (go.CompareTag("Player") || go.CompareTag("granny") || go.CompareTag("granpa") || go.layer == LayerMask.NameToLayer("Item"))
        {
            TriggerLaunch();
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (!launched)
            return;

        // Every collision after launch counts, and recovery starts once, at the hit that reaches
        // hitsNeeded.
        hitCount += 1f;
        if (hitCount >= hitsNeeded && hitCount - 1f < hitsNeeded)
        {
            StartCoroutine(RecoverAndStandUp());
        }
    }

    IEnumerator RecoverAndStandUp()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        // Velocity is eased in a straight line to zero over 0.4 seconds, then set to zero and made
        // kinematic so the re-enabled agent can move the pumpkin again.
        Vector3 startVel = rb.linearVelocity;
        float t = 0f;
        while (t < 0.4f)
        {
            rb.linearVelocity = Vector3.Lerp(startVel, Vector3.zero, Mathf.Clamp01(t / 0.4f));
            t += Time.deltaTime;
            yield return null;
        }
        rb.linearVelocity = Vector3.zero;
        rb.isKinematic = true;
        agent.enabled = true;

        yield return new WaitForSeconds(0.01f);

        GetComponent<Collider>().isTrigger = true;
        gameObject.layer = LayerMask.NameToLayer("Default");
        patrolling = true;
        launched = false;
        RandomWaypoint();
    }
}
