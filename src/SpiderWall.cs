/*
 * Moves a spider between random waypoints, alternating between walking and idling. Update walks
 * toward CurrentPoint while isWalking is set and switches to idle on arrival. IdleStatus counts up
 * to a random idle time and then calls DecideOnrandomPoint, which picks the next waypoint and
 * turns walking back on. DeathInitiates swaps the spider for its dead body.
 */
using UnityEngine;
public class SpiderWall : MonoBehaviour
{
    public Animation Anim;
    public GameObject FootStepAudio;
    public Transform[] TravelingPoints;
    public Transform CurrentPoint;
    public float WalkSpeed = 2f;
    public float RotationSpeed = 8f;
    public float IdleTimeMin = 1;
    public float IdleTimeMax = 3;
    public bool isWalking;
    public float idleTimer;
    public float idleTargetTime;
    public GameObject DeadBodySpider;
    void Start()
    {
        DecideOnrandomPoint();
    }

    void Update()
    {
        if (!isWalking)
        {
            IdleStatus();
            return;
        }

        if (Anim == null) return;

        Anim.CrossFade("spiderRun");
        FootStepAudio.SetActive(true);
        // MoveTowards advances at most WalkSpeed units per second; at 2 with a 60 fps frame, that
        // is about 0.033 units per frame, and it never overshoots the point.
        transform.position = Vector3.MoveTowards(transform.position, CurrentPoint.position, Time.deltaTime * WalkSpeed);

        Vector3 direction = CurrentPoint.position - transform.position;
        // The length check keeps LookRotation from receiving a near-zero vector once the spider is
        // at the point.
        if (direction.sqrMagnitude > 0.001f)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction, transform.up), Time.deltaTime * RotationSpeed);
        }

        if (Vector3.Distance(transform.position, CurrentPoint.position) < 0.01f)
        {
            isWalking = false;
            idleTimer = 0f;
            // Random.Range with float arguments includes both ends, so the defaults give an idle
            // time between 1 and 3 seconds.
            idleTargetTime = Random.Range(IdleTimeMin, IdleTimeMax);
        }
    }

    public void IdleStatus()
    {
        Anim.CrossFade("spiderIdle");
        FootStepAudio.SetActive(false);
        idleTimer += Time.deltaTime;

        if (idleTimer >= idleTargetTime)
        {
            DecideOnrandomPoint();
        }
    }

    public void DecideOnrandomPoint()
    {
        // Any waypoint can be chosen, including the current one; the spider then reaches it on the
        // next frame and goes straight back to idle.
        int randomIndex = Random.Range(0, TravelingPoints.Length);
        CurrentPoint = TravelingPoints[randomIndex];
        isWalking = true;
    }

    public void DeathInitiates()
    {
        DeadBodySpider.SetActive(true);
        // The dead body is detached before this object is deactivated; otherwise, as a child, it
        // would be hidden along with it.
        DeadBodySpider.transform.parent = null;
        this.gameObject.SetActive(false);
    }
}
