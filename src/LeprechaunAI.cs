/*
 * Wanders a NavMeshAgent between random reachable points until the player stays in its trigger
 * while capableOfAngry is true. It then stops, turns to face the player and runs AlertedEvent,
 * which plays voice lines and animations, spits out a coin copy, and then lets wandering resume.
 * triggered pauses wandering, and capableOfAngry blocks a new reaction for angryTimer seconds
 * afterwards. capableOfAngry defaults to false, so the first reaction needs it set to true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class LeprechaunAI : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animation animLepre;
    public AudioClip huh;
    public AudioClip fuckYou;
    public AudioClip barfCoin;
    public float pointDistanceSelect;
    public bool triggered;
    public bool capableOfAngry;
    public float angryTimer = 25f;
    public GameObject coin;
    public float forceSpitOut = 3f;
    public Transform player;
    private void Start()
    {
        SelectRandomPointTravel();
    }
    private void Update()
    {
        if(!triggered)
        {
            // A new point is picked once the path is computed and within 1.6 units. If sampling
            // fails, the destination is unchanged and the check retries next frame.
            if (!agent.pathPending && agent.remainingDistance <= 1.6f)
            {
                SelectRandomPointTravel();
            }
            animLepre.CrossFade("Lepre_TravelAnim");
            agent.isStopped = false;
        }
        else
        {
            // Without a player reference the agent is neither turned nor stopped.
            if(player == null) { return; }
            Quaternion lookRotation = Quaternion.LookRotation(player.transform.position - transform.position);
            // The blend factor is 15 times deltaTime, about 0.25 per frame at 60 fps.
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 15f);
            agent.isStopped = true;
        }
    }
    private void OnTriggerStay(Collider other)
    {
        // Stay rather than Enter lets a player already inside trigger it again once the cooldown
        // ends.
        if(other.gameObject.CompareTag("Player") && !triggered && capableOfAngry)
        {
            triggered = true;
            capableOfAngry = false;
            AudioSource _audio = animLepre ? animLepre.GetComponent<AudioSource>() : null;
            if(_audio) { _audio.PlayOneShot(huh); }
            animLepre.CrossFade("Lepre_Alerted");
            StartCoroutine(AlertedEvent());
        }
    }
    public void SelectRandomPointTravel()
    {
        // A random point within pointDistanceSelect is snapped to the NavMesh within the same
        // radius; on failure the old destination is kept.
        if (NavMesh.SamplePosition(transform.position + UnityEngine.Random.insideUnitSphere * pointDistanceSelect, out NavMeshHit hit, pointDistanceSelect, NavMesh.AllAreas))
        {
            agent.SetDestination(hit.position);
        }
    }
    private IEnumerator AlertedEvent()
    {
        yield return new WaitForSeconds(1f);
        AudioSource _audio = animLepre ? animLepre.GetComponent<AudioSource>() : null;
        // Without an AudioSource, the voice and coin sequence is skipped and wandering resumes
        // after one second.
        if(_audio)
        {
            _audio.PlayOneShot(fuckYou);
            yield return new WaitForSeconds(1f);
            animLepre.CrossFade("Lepre_BarfCoins");
            yield return new WaitForSeconds(0.25f);
            if(coin != null)
            {
                // The copy is placed at the template coin's pose, and SetActive(true) makes it
                // active whatever the template's state.
                GameObject spatCoin = Instantiate(coin, coin.transform.position, coin.transform.rotation);
                spatCoin.SetActive(true);
                Rigidbody coinBody = spatCoin.GetComponent<Rigidbody>();
                if(coinBody)
                {
                    coinBody.AddForce(spatCoin.transform.forward * forceSpitOut, ForceMode.Impulse);
                    _audio = animLepre ? animLepre.GetComponent<AudioSource>() : null;
                    if(_audio)
                    {
                        _audio.PlayOneShot(barfCoin);
                        yield return new WaitForSeconds(1.5f);
                    }
                }
            }
        }
        // triggered is cleared before the cooldown, so wandering resumes while capableOfAngry
        // stays false for angryTimer seconds.
        triggered = false;
        yield return new WaitForSeconds(angryTimer);
        capableOfAngry = true;
    }
}
