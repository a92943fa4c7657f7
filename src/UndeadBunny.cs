/*
 * Drives a wandering bunny on the navmesh. RandomWaypoint sends it to a random nearby point and
 * may drop an egg. StopTravel halts it and starts an idle timer, and when that timer runs out
 * Update plays the hop animation again. The two public calls are meant to alternate.
 */
using UnityEngine;
using UnityEngine.AI;

public class UndeadBunny : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animation anim;
    public float timerIdle;
    public float timerMaxIdle = 4.5f;
    public bool idle;

    public GameObject egg;
    public float changeEgg = 20;
    public AudioClip fart;
    public Vector3 scale;

    void Update()
    {
        if (idle)
        {
            // After timerMaxIdle seconds (4.5 by default), idle is cleared and the timer is reset,
            // so the hop animation is started once per idle period.
            timerIdle += Time.deltaTime;
            if (timerIdle >= timerMaxIdle)
            {
                timerIdle = 0f;
                idle = false;
                anim.CrossFade("HopBunny");
            }
        }
    }
    public void RandomWaypoint()
    {
        agent.SetDestination(PointSelect(15f));
        agent.isStopped = false;
        // Random.Range on integers gives 0 to 99, so changeEgg is a percent chance: 20 means 20 of
        // 100 values spawn an egg.
        if (Random.Range(0, 100) < changeEgg)
        {
            // The copy is placed at the template egg's own position, not at the bunny, and then
            // rescaled and activated.
            var spawnedEgg = Instantiate(egg, egg.transform.position, egg.transform.rotation);
            spawnedEgg.name = "eggSpawned";
            spawnedEgg.transform.localScale = scale;
            spawnedEgg.SetActive(true);
            AudioSource.PlayClipAtPoint(fart, transform.position);
            var easterEgg = spawnedEgg.GetComponent<EasterEgg>();
            if (easterEgg != null)
            {
                easterEgg.StartEggBumping();
            }
        }
    }

    public void StopTravel()
    {
        agent.isStopped = true;
        idle = true;
        anim.CrossFade("IdleBunny");
    }

    public Vector3 PointSelect(float radius)
    {
        // Picks a point in a sphere around the bunny and snaps it to the nearest navmesh position
        // within the same radius, searching all areas (mask -1).
        var point = transform.position + Random.insideUnitSphere * radius;
        NavMesh.SamplePosition(point, out NavMeshHit navHit, radius, -1);
        return navHit.position;
    }
}
