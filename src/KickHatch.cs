/*
 * On the player's first trigger entry, pushes any Rigidbody named "HatchSpiderCellar" within 5
 * units of Trigger away from this object. It also activates Trigger, plays KickSound and makes its
 * own body dynamic. FixedUpdate then pushes the body along world +X each physics step until it has
 * moved MoveLimit along X. ISYet keeps the kick one-shot.
 */
using UnityEngine;

public class KickHatch : MonoBehaviour
{
    public AudioClip KickSound;
    public bool Kicked = false;
    public bool ISYet = false;
    public GameObject Trigger;
    public float MoveLimit = 2f;
    public float MoveSpeed = 2f;
    private float XStartPosition;
    private Rigidbody rb;
    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Only X is recorded, so travel is measured along the X axis alone.
        XStartPosition = transform.position.x;
    }
    private void FixedUpdate()
    {
        if(!Kicked) { return; }
        // The force is still applied on the step the limit is reached; e.g. with MoveLimit 2 and a
        // start X of 10, the push stops from the step after X reaches 12.
        if(MoveLimit <= Mathf.Abs(transform.position.x - XStartPosition)) { Kicked = false; }
        rb.AddForce(Vector3.right * MoveSpeed, ForceMode.Force);
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player") && !Kicked && !ISYet)
        {
            // The sphere is centred on Trigger's position even while Trigger is inactive.
            Collider[] colliders = Physics.OverlapSphere(Trigger.transform.position, 5f);
            foreach(Collider foundCol in colliders)
            {
                if(foundCol.gameObject.name == "HatchSpiderCellar")
                {
                    Rigidbody hatchBody = foundCol.gameObject.GetComponent<Rigidbody>();
                    if(hatchBody == null) { continue; }
                    hatchBody.isKinematic = false;
                    // An impulse of 3 along the direction from this object to the hatch.
                    hatchBody.AddForce((foundCol.gameObject.transform.position - transform.position).normalized * 3f, ForceMode.Impulse);
                }
            }
            Trigger.SetActive(true);
            AudioSource audio = GetComponent<AudioSource>();
            if(audio) { audio.PlayOneShot(KickSound); }
            Kicked = true;
            ISYet = true;
            // The body becomes dynamic only now, so FixedUpdate's force can move it.
            rb.isKinematic = false;
        }
    }
}
