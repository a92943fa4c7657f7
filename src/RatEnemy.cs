using UnityEngine;
using UnityEngine.AI;
using System.Collections; 
/// <summary>
/// Wanders between random NavMesh points, pausing in between, and hurts the player on contact at
/// most once every two seconds.
/// </summary>
public class RatEnemy : MonoBehaviour
{
    public NavMeshAgent Agent;
    public float WaitingTime;
    public bool WaitStatus, HasToTravel;
    public Animator Anim;
    public float Radius, WaitingTimer;
    
    //Sound
    public AudioClip RatSound;
    public AudioClip RatDie;
    public bool CanHit = true;

    public GameObject NoiseOBJ;
    public ScreenEffects ScreenEffects; 
    public float RotMax = 3f; 
    public Transform Target; 
    public LayerMask Layer;
    // Start is called before the first frame update
    void Start()
    {
        // Starting at 120 ends the first pause at once whenever WaitingTimer is 120 or less.
        WaitingTime = 120;
    }

    // Update is called once per frame
    void Update()
    {
        if (WaitStatus)
        {
            WaitingTime += Time.deltaTime;
            // Speed stays zero for the whole pause so the agent cannot drift while a new point is
            // sought.
            Agent.speed = 0;
            NavMeshHit Hit;
            if (WaitingTimer <= WaitingTime)
            {
                // If no NavMesh lies within Radius of the sampled point, the rat keeps waiting and
                // tries again next frame.
                if (NavMesh.SamplePosition(transform.position + Random.insideUnitSphere * Radius, out Hit, Radius, -1))
                {
                    // Points within one unit are skipped, and sampling repeats next frame.
                    if (Vector3.Distance(Hit.position, transform.position) > 1f)
                    {
                        Agent.SetDestination(Hit.position);
                        Agent.speed = 5;
                        WaitStatus = false;
                        HasToTravel = true;
                        WaitingTime = 0;
                    }
                }

            }
          
            
        }
        // The collider is turned on when a pause begins and off while running, so the rat can
        // only hit during a pause.
        if (!HasToTravel)
        {
            if (!WaitStatus)
            {
                GetComponent<BoxCollider>().enabled = true;
                WaitStatus = true;
            }
        }
        else if (Agent.stoppingDistance < Agent.remainingDistance && Agent.velocity.sqrMagnitude > 0.01f)
        {
            GetComponent<BoxCollider>().enabled = false;
        }
        else if (!Agent.pathPending && Agent.remainingDistance <= Agent.stoppingDistance)
        {
            GetComponent<BoxCollider>().enabled = true;
            WaitStatus = true;
            HasToTravel = false;
        }
        if (Agent.velocity == Vector3.zero)
        {
            Anim.Play("Idle");
        }
        else
        {
            Anim.Play("Run");
        }
        if (Agent.isOnNavMesh)
        {
            AlignToGround();
        }

    }

    public void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag; 
        if (tag == "Player" && CanHit)
        {
            ScreenEffects.FanHurt();
            Instantiate(NoiseOBJ, transform.position, transform.rotation);
            // Pushing the wait clock to 120 makes the rat leave at once after a hit if
            // WaitingTimer is 120 or less.
            WaitingTime = 120;
            GetComponent<AudioSource>().PlayOneShot(RatSound); 
            CanHit = false; 


            StartCoroutine(ResetCanHit()); 
        }
        if ((tag == "granny" || tag == "granpa"))
        {
            
            // 100 instead of 120, so with a WaitingTimer between 100 and 120 the rat still pauses
            // briefly.
            WaitingTime = 100;
            // spela "dead sound"
            AudioSource Src = this.GetComponent<AudioSource>();
            if (Src)
            {
                Src.PlayOneShot(RatDie);
            }
        }
    }

    IEnumerator ResetCanHit()
    {
        yield return new WaitForSeconds(2); 
        CanHit = true; 
    }

    public void AlignToGround()
    {
        RaycastHit hit;
        // Casts from half a unit above Target down two units, so ground up to 1.5 units below is
        // found.
        if (Physics.Raycast(Target.position + Vector3.up * 0.5f, Vector3.down, out hit, 2.0f, Layer))
        {
            // Beräkna rotation som inkluderar både objektets nuvarande rotation och normalens orientation
            Quaternion currentRotation = Target.rotation;
            // Tilts to the ground normal but keeps yaw; at 60 fps and RotMax 3 each frame closes
            // 5% of the gap.
            Quaternion targetRotation = Quaternion.FromToRotation(Target.up, hit.normal) * currentRotation;

            // Konvertera till Euler-vinklar för att lätt kunna manipulera individuella rotationsaxlar
            Vector3 targetEulerAngles = targetRotation.eulerAngles;

            // Behåll Y-rotationen från objektets nuvarande rotation
            targetEulerAngles.y = Target.eulerAngles.y;

            // Konvertera tillbaka till Quaternion
            Quaternion finalRotation = Quaternion.Euler(targetEulerAngles);

            // Använd Lerp eller Slerp för att mjukt interpolera mellan nuvarande rotation och den nya rotationen
            Target.rotation = Quaternion.Lerp(currentRotation, finalRotation, Time.deltaTime * RotMax);
        }
    }
}
