/*
 * Keeps a rigidbody bouncing around, mostly level. Start gives it an 8-unit push that tilts
 * upward. Update relaunches it at 10 units per second whenever its speed drops below 1 and turns
 * it to face its motion. Each collision reflects it off the contact normal with some random
 * scatter and spawns bumpEffect.
 */
using UnityEngine;

public class QueerEnergy : MonoBehaviour
{
    public Rigidbody rigid;
    public GameObject bumpEffect;

    void Start()
    {
        rigid.freezeRotation = true;
        Vector3 dir = Random.onUnitSphere;
        dir.y = Mathf.Clamp(dir.y, 0.1f, 0.5f);
        rigid.AddForce(dir.normalized * 8f, ForceMode.VelocityChange);
    }

    void Update()
    {
        if (rigid.linearVelocity.magnitude < 1f)
        {
            Vector3 dir = Random.onUnitSphere;
            // The vertical part is clamped to ±0.1 before normalizing, so relaunches stay nearly
            // level.
            dir.y = Mathf.Clamp(dir.y, -0.1f, 0.1f);
            rigid.linearVelocity = dir.normalized * 10f;
        }
        if (rigid.linearVelocity.sqrMagnitude > 0.1f)
            transform.forward = rigid.linearVelocity.normalized;
    }

    void OnCollisionEnter(Collision collision)
    {
        float speedFactor = Random.Range(4f, 15f);
        Vector3 bounceDir = Vector3.Reflect(rigid.linearVelocity.normalized, collision.contacts[0].normal);
        bounceDir = (bounceDir + Random.insideUnitSphere * 0.6f).normalized;
        bounceDir.y = Mathf.Clamp(bounceDir.y, -0.1f, 0.1f);
        // Speed is 4 × speedFactor, so it lands between 16 and 60.
        rigid.linearVelocity = bounceDir.normalized * 4f * speedFactor;
        Instantiate(bumpEffect, transform.position, transform.rotation);
        Random.Range(0, 100);
    }
}
