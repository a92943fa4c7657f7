/*
 * Runs a hitscan shot that travels over time. Shoot sets Shooting, plays the shot sound and spawns
 * smoke. Each Update then grows Distance by ShootSpeed times delta time and raycasts from Rotater
 * toward Target only that far, so the reach lengthens frame by frame. The first hit decides the
 * outcome: the player dies, granny dies, a robot or cow leg is ruined, a gas or melon item blows
 * up, or any other collider gets an impact and a push. Each hit path then clears Shooting.
 * Separately, while the grandpa AI is shooting, its spine turns toward the player.
 */
using UnityEngine;

public class ShootLogic : MonoBehaviour
{
    public GameObject Smoke;
    public GameObject SpawnImpact;
    public AudioClip ImpactS;
    public AudioClip ShootS;
    public Transform Player;
    public Transform Rotater;
    public Transform Spawner;
    public float waiting;
    public float MaxWait;
    public float Distance;
    public Transform Target;
    public bool Shooting;
    public float ShootSpeed;
    public AudioSource Shot;
    public EnemyController EC;
    public PlayerStatus Status;
    public GameObject Impactus;
    public Transform SpineGrandpa;
    public GameObject BloodEffect;
    public WindowJumping WJ;
    public LayerMask LayersShoot;
    public GameObject ExplosionGas;
    public GameObject MelonBlown;
    public bool CanPlayerGetShoot;

    private void Update()
    {
        // Null when EC or its Grandpa is unset; every later use is guarded against that.
        var AIGrandpa = (EC && EC.Grandpa) ? EC.Grandpa.GetComponent<AI_Grandpa>() : null;

        if(AIGrandpa && AIGrandpa.IsShooting && SpineGrandpa && Player)
        {
            Vector3 Dir = (Player.position - SpineGrandpa.position).normalized;
            // Skips the turn when player and spine coincide, so LookRotation never gets a zero
            // vector.
            if(Dir.sqrMagnitude > 0.000001f)
            {
                // Factor 5 × deltaTime is about 0.083 at 60 fps, so the spine covers roughly 8% of
                // the remaining angle per frame.
                SpineGrandpa.rotation = Quaternion.Slerp(SpineGrandpa.rotation, Quaternion.LookRotation(Dir, Vector3.up), 5f * Time.deltaTime);
            }
        }

        // Resetting Distance while idle makes each new shot start with a zero-length ray.
        if(!Shooting) { Distance = 0f; return; }
        if(!Rotater || !Target) return;

        // Example: ShootSpeed 100 at 60 fps adds about 1.67 units a frame, so a collider 10 units
        // away is reached after about six frames.
        Distance += ShootSpeed * Time.deltaTime;
        Rotater.LookAt(Target);

        if(Physics.Raycast(Rotater.position, Rotater.forward, out RaycastHit hit, Distance, LayersShoot))
        {
            // While the grandpa is dying, hits are ignored and Shooting stays true, so the ray
            // keeps growing and testing.
            if(AIGrandpa && AIGrandpa.IsDying) return;

            var HitObj = hit.collider.gameObject;
            var playerFall = Player ? Player.GetComponent<FallingHolder>() : null;

            // The player only dies when not window-jumping, not falling or landing, and
            // CanPlayerGetShoot is set; otherwise the hit drops to the generic branch below, which
            // spawns an impact, plays the sound and ends the shot.
            if(HitObj.CompareTag("Player"))
            {
                if(!WJ || !WJ.IsJumping)
                {
                    if(!playerFall || (!playerFall.isFalling && !playerFall.isLanding))
                    {
                        if(CanPlayerGetShoot)
                        {
                            Impact(Impactus, hit.point);
                            Impact(BloodEffect, hit.point);
                            ImpactSound(hit.point);

                            Shooting = false;
                            if(Status) Status.NormalDeath();
                            return;
                        }
                    }
                }
            }

            if(HitObj.CompareTag("granny"))
            {
                // During a jumpscare granny is not killed, and the hit also falls through to the
                // generic branch.
                if(!Status || !Status.IsJumpscared)
                {
                    Impact(BloodEffect, hit.point);
                    ImpactSound(hit.point);
                    Shooting = false;
                    if(EC) EC.GrannyDeathS();
                    return;
                }
            }

            // Robot and cow leg are matched by object name, not by tag.
            if(HitObj.name == "RobotProtect")
            {
                var Robot = hit.collider.GetComponent<AI_RobotEnemy>();
                if(Robot) Robot.KillRobot();
                Impact(SpawnImpact, hit.point);
            }
            else if(HitObj.name == "Cowleg")
            {
                var Meat = hit.collider.GetComponent<CowlegRuin>();
                if(Meat) Meat.RuinMeat();
                Impact(SpawnImpact, hit.point);
            }
            else
            {
                var Seed = HitObj.GetComponent<ItemSeedData>();
                // Gas and melon items end the shot with no impact effect or sound. MelonBlown is
                // one pre-placed object that is moved onto the melon and shown, not a new
                // instance.
                if(Seed && Seed.itemName == "Gas")
                {
                    if(ExplosionGas) Instantiate(ExplosionGas, HitObj.transform.position, HitObj.transform.rotation);
                    Destroy(HitObj);
                    Shooting = false;
                    return;
                }
                else if(Seed && Seed.itemName == "Melon")
                {
                    if(MelonBlown)
                    {
                        MelonBlown.transform.SetPositionAndRotation(HitObj.transform.position, HitObj.transform.rotation);
                        MelonBlown.SetActive(true);
                    }
                    Destroy(HitObj);
                    Shooting = false;
                    return;
                }

                Impact(SpawnImpact, hit.point);
                var Rb = hit.collider.GetComponent<Rigidbody>();
                // Any rigidbody hit here gets a fixed impulse of 20 along the shot direction.
                if(Rb) Rb.AddForce(Rotater.forward * 20f, ForceMode.Impulse);
            }

            ImpactSound(hit.point);
            // Clearing Shooting limits each Shoot call to a single hit.
            Shooting = false;
        }
    }

    /// <summary>
    /// Spawns the effect unrotated at the hit point; an unset effect is skipped.
    /// </summary>
    private void Impact(GameObject effect, Vector3 position)
    {
        if(effect) Instantiate(effect, position, Quaternion.identity);
    }

    private void ImpactSound(Vector3 position)
    {
        if(ImpactS) AudioSource.PlayClipAtPoint(ImpactS, position);
    }

    /// <summary>
    /// Only starts the shot; Update performs the travel and the hit test afterward.
    /// </summary>
    public void Shoot()
    {
        Shooting = true;
        if(Shot) Shot.Play();
        if(Smoke && Spawner) Instantiate(Smoke, Spawner.position, Spawner.rotation);
    }
}
