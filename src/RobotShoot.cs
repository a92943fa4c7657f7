/*
 * Shoot starts a shot: it sets Shooting, plays the shot sound and spawns smoke at both spawners.
 * While Shooting is set, Update grows the ray length Distance and aims Rotater at Target, so the
 * shot travels outward until the raycast first hits something on Masks. Hitting the player kills
 * them and takes the robot out until it respawns; hitting granny or grandpa calls their death on
 * EnemyController; anything else gets an impact and a push. When Shooting is false, Distance
 * resets to 0 for the next shot.
 */
using UnityEngine;
using System.Collections; 
public class RobotShoot : MonoBehaviour
{
    public GameObject Smoke, SpawnImpact;
    public AudioClip ImpactS;
    public AudioClip ShootS;
    public Transform Player, Rotater, Spawner, Spawner2;
    public float waiting, MaxWait;
    public float Distance;
    public Transform Target;
    public bool Shooting;
    public float ShootSpeed;
    public AudioSource Shot;
    public EnemyController EC; 
    public PlayerStatus Status;
    public GameObject Impactus;
    public GameObject BloodEffect;
    public WindowJumping WJ;
    public LayerMask Masks; 
    public AI_RobotEnemy AI; 

    // Update is called once per frame
    void Update()
    {
        if(Shooting == true)
        {
            // Example: with ShootSpeed 40, the ray reaches 20 units after half a second, and
            // nothing beyond that can be hit yet.
            Distance += Time.deltaTime * ShootSpeed;
            Rotater.LookAt(Target);
          
            Debug.DrawRay(Rotater.position, Rotater.forward * Distance, Color.black);
            if (Physics.Raycast(Rotater.position, Rotater.forward, out RaycastHit Hit, Distance,Masks))
            {
                string Tag; 
                Tag = Hit.collider.gameObject.tag;

                if (Tag == "Player")
                {
                    FallingHolder FH = this.Status.Player.GetComponent<FallingHolder>(); 
                    // The player is not hit while jumping through a window, jumpscared, falling or
                    // landing; Shooting stays true, so the ray keeps extending.
                    if (WJ.IsJumping == false && Status.IsJumpscared == false && FH.isFalling == false && FH.isLanding == false) 
                    {
                       
                        Instantiate(SpawnImpact, Hit.point, Quaternion.identity);

                        Instantiate(Impactus, Hit.point, Quaternion.identity);
                        Instantiate(BloodEffect, Hit.point, Quaternion.identity); 
                        AudioSource.PlayClipAtPoint(ImpactS, Hit.point);
                        Shooting = false;

                        // After the kill, the robot's NavMeshAgent is disabled so it stops moving
                        // until WaitTimer enables it again.
                        Status.NormalDeath();
                        AI.Agent.enabled = false;
                        AudioSource src = AI.GetComponent<AudioSource>(); 
                        // If the robot has no AudioSource, the method returns here, so WaitTimer
                        // and the AI stops below do not run.
                        if(src == null)
                        {
                            return;
                        }
                        src.mute = true;
                     
                        StartCoroutine(WaitTimer());
                        // A Granny preference of 1, and a Grandpa preference of 1 or 2, decide
                        // which of EC's AIs get StopAI.
                        if (PlayerPrefs.GetInt("Granny") == 1)
                        {
                            EC.Granny.GetComponent<AI_Granny>().StopAI();
                        }
                        if (PlayerPrefs.GetInt("Grandpa") == 1 || PlayerPrefs.GetInt("Grandpa") == 2)
                        {
                            if (EC && EC.Grandpa)
                            {
                                AI_Grandpa GrandPa = EC.Grandpa.GetComponent<AI_Grandpa>();
                                if (GrandPa) GrandPa.StopAI();
                            }
                        }
                    }
                }
                else if(Tag == "granny" || Tag == "granpa")
                {
                    // Grandparents are not hit while the player is jumpscared; otherwise the tag
                    // picks GrannyDeathS or GrandpaDeathS.
                    if(Status.IsJumpscared != true)
                    {
                        Instantiate(SpawnImpact, Hit.point, Quaternion.identity);
                        AudioSource.PlayClipAtPoint(ImpactS, Hit.point);
                        Shooting = false;
                        Instantiate(BloodEffect, Hit.point, Quaternion.identity);
                        if (Tag == "granny") 
                        {
                       
                            EC.GrannyDeathS(); 
                        }
                        else
                        {                            
                            EC.GrandpaDeathS();
                        }
                      

                    }

                }
                else
                {
                    Instantiate(SpawnImpact, Hit.point, Quaternion.identity);
                    Rigidbody rb = Hit.collider.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        // A hit rigidbody gets an impulse of 20 along the shot direction.
                        rb.AddForce(Rotater.forward * 20f, ForceMode.Impulse);
                    }
                    AudioSource.PlayClipAtPoint(ImpactS, Hit.point);
                    Shooting = false;
                }
        
            }
        }
        else
        {
            Distance = 0; 
        }
    }

    IEnumerator WaitTimer()
    {
       
        // After 23 seconds the robot moves to its Spawn point, its agent is enabled again and its
        // audio is unmuted; nothing happens if AI or Spawn is missing.
        yield return new WaitForSeconds(23);
        if (AI && AI.Spawn != null)
        {
            AI.transform.position = AI.Spawn.position;
            AI.Agent.enabled = true;
            AudioSource src = AI.GetComponent<AudioSource>();
            
            if (src)
            {
                src.mute = false; 
            }
        }
        

    }
    public void Shoot()
    {
        Shooting = true;
        Shot.Play();
        Instantiate(Smoke, Spawner.position, Spawner.rotation);
        Instantiate(Smoke, Spawner2.position, Spawner2.rotation);
    }


}
