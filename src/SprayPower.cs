/*
 * Turns particle collisions from a spray into hits on several enemies, acting only while this
 * object's ParticleSystem is playing. Each target is identified by tag or object name, and each
 * has an already-hit or blind flag that stops repeat particles from triggering again.
 */
using UnityEngine;
public class SprayPower : MonoBehaviour
{
    public P_hitGrandpa PHG;
    public ParticleSystem C;
    public AI_MomSpider AIMom;
    private void OnParticleCollision(GameObject hit)
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        if (ps != null && ps.isPlaying)
        {
            // The checks are separate ifs rather than else-ifs, so one collided object runs every
            // test; spiderMom and granpa are matched by tag, and PepperGrannyEye and CrowNest by
            // name.
            if (hit.tag == "spiderMom" && !AIMom.IsHit)
            {
                AIMom.HitMom();
            }
            // The P_hitGranny component is read directly from the hit object, so any object with
            // this name must carry one.
            if (hit.name == "PepperGrannyEye" && !hit.GetComponent<P_hitGranny>().Granny.IsBlind)
            {
                hit.GetComponent<P_hitGranny>().HitAttempt();
            }
            if (hit.name == "CrowNest" && !hit.GetComponentInParent<CrowManage>().HurtTemp)
            {
                hit.GetComponentInParent<CrowManage>().HurtBird();
            }
            if (hit.tag == "granpa" && !PHG.Grandpa.IsBlind)
            {
                PHG.HitAttempt();
            }
            if (hit.tag == "Santa")
            {
                // A Santa tag hit is redirected to the object named "LittleSanta", not to the
                // collided object, and it is ignored when that object or its component is missing
                // or already Hurt.
                GameObject littleSantaObject = GameObject.Find("LittleSanta");
                if (littleSantaObject != null)
                {
                    LittleFucker littleSanta = littleSantaObject.GetComponent<LittleFucker>();
                    if (littleSanta != null)
                    {
                        if (!littleSanta.Hurt)
                        {
                            littleSanta.KnockedOut();
                        }
                    }
                }
            }
        }
    }
}
