/*
 * Turns a skull toward the player while it has line of sight within RayDis. The first sighting
 * plays a laugh animation and sound, and a 7-second cooldown in AbleTo prevents another laugh.
 * Losing sight clears Attentive.
 */
using System.Collections;
using UnityEngine;

public class Skull : MonoBehaviour
{
    public float RayDis = 15f;
    public bool Attentive;
    public Transform Player;
    public float LookSpeed = 5f;
    public LayerMask LayerMasks;
    public Transform RayCast;
    public Animation Laugh;
    public bool AbleTo = true;

    private void Update()
    {
        RayCast.LookAt(Player);
        if(Physics.Raycast(RayCast.position, RayCast.forward, out RaycastHit hit, RayDis, LayerMasks) && hit.collider.gameObject.tag == "Player")
        {
            if(!Attentive)
            {
                if(AbleTo)
                {
                    Attentive = true;
                    Laugh.Play("SkullLaugh");
                    GetComponent<AudioSource>().Play();
                    AbleTo = false;
                    StartCoroutine(TimerAfterSkull());
                }
                // During the cooldown Attentive stays false, so a re-sighted player is not
                // followed until the skull can laugh again.
                if(!Attentive) return;
            }

            Vector3 Dir = Player.position - transform.position;
            Dir.y = 0f;

            // A player straight above or below gives a zero flat direction, which LookRotation
            // cannot use.
            if(Dir == Vector3.zero) return;

            Vector3 TargetAngles = Quaternion.LookRotation(Dir).eulerAngles;
            Vector3 CurAngles = transform.localRotation.eulerAngles;
            // Only yaw follows the player; local x and z keep their current values.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(CurAngles.x, TargetAngles.y, CurAngles.z), Time.deltaTime * LookSpeed);
        }
        else
        {
            Attentive = false;
        }
    }

    private IEnumerator TimerAfterSkull()
    {
        yield return new WaitForSeconds(7);
        AbleTo = true;
    }
}
