/*
 * Runs the player's death ragdoll. Start finds PlayerManage and schedules the ragdoll's removal.
 * It copies the live player camera pose onto CameraPlayer and slides it to InitialPositionCam,
 * then knocks the neck back with an impulse whose strength depends on which enemy the player was
 * looking at. Floor, grus and Noice triggers play landing sounds and, unless OnlyOnce is set, add
 * up to MaxBumps extra bounces through ImpactBodyFloor; water stops further reactions. The
 * DestroyTimer coroutine clears LookCamVal after 0.1 seconds and destroys RagdollParent 7 seconds
 * later.
 */
using System.Collections;
using UnityEngine;

public class RagdollPL : MonoBehaviour
{
    public AudioClip[] Sounds;
    public AudioClip GrusFall;
    public AudioClip Water;
    public bool OnlyOnce;
    public float TimesDropped;
    public bool CanWater;
    public bool Stopped;
    public bool DestroyOnSound;
    public bool WaterDes;
    public bool LookCamVal = true;
    public GameObject CameraPlayer;
    public GameObject ManagerPL;
    public GameObject RagdollParent;
    public Vector3 ImpactDirection = Vector3.back;
    public Rigidbody NeckRigidbody;
    public Rigidbody MainBodyRigidbody;
    public float NeckDrag = 1.5f;
    public float DownDrag = 3f;
    public float GrannyForce = 2f;
    public float GrandpaForce = 5f;
    public float NormalForce = 2.5f;
    public float HowManyBumps;
    public float MaxBumps = 2f;
    public float NeckBounceForce = 3f;
    public float BodyBounceForce = 2.5f;
    public Transform InitialPositionCam;
    public float CamMoveDuration = 0.35f;
    public Transform RagdollTransform;
    public GameObject ElectricSparkles;

    void Start()
    {
        ManagerPL = GameObject.Find("PlayerManage");
        // This is started before the early returns below, so the ragdoll is still removed when the
        // player or the camera can't be found.
        StartCoroutine(DestroyTimer());
        PlayerStatus playerStatus = ManagerPL ? ManagerPL.GetComponent<PlayerStatus>() : null;
        if (!playerStatus || !playerStatus.Player)
            return;

        MobileFPS playerController = playerStatus.Player.GetComponent<MobileFPS>();
        if (!playerController || !playerController.playerCamera)
            return;

        GameObject grandpaStaff = GameObject.Find("StaffGrandpa");
        // This only runs when the StaffGrandpa object is active and the player was looking at
        // grandpa. The neck force and drag multiplier rise to 25 and 15, the sparks turn on and
        // the camera plays its electric clip.
        if (grandpaStaff && grandpaStaff.activeSelf && playerStatus.LookAtGrandpa)
        {
            NeckBounceForce = 25f;
            NeckDrag = 15f;
            if (ElectricSparkles)
                ElectricSparkles.SetActive(true);
            if (playerController.CameraAnim)
                playerController.CameraAnim.Play("playerElectric");
        }
        if (CameraPlayer)
        {
            CameraPlayer.transform.SetPositionAndRotation(playerController.playerCamera.position, playerController.playerCamera.rotation);
        }
        if (InitialPositionCam && CameraPlayer)
        {
            StartCoroutine(MoveCamToInitial());
        }
        if (NeckRigidbody)
        {
            // Grandpa takes priority over granny or spider, which take priority over normal. With
            // the default values, a grandpa look and no staff, the force is 5 × NeckDrag 1.5 = 7.5
            // along -ImpactDirection, which points forward since ImpactDirection defaults to back,
            // plus 3 straight down.
            float forceMagnitude = playerStatus.LookAtGrandpa ? GrandpaForce : (playerStatus.LookAtGranny || playerStatus.LookAtSpider ? GrannyForce : NormalForce);
            NeckRigidbody.AddForce(-ImpactDirection.normalized * forceMagnitude * NeckDrag + Vector3.down * DownDrag, ForceMode.Impulse);
        }
    }

    public void LookAt(Transform target)
    {
        if (!target || !RagdollParent)
            return;

        Vector3 flatDir = target.position - RagdollParent.transform.position;
        flatDir.y = 0f;
        // Horizontal offsets near zero are skipped, because LookRotation has no defined direction
        // for them.
        if (flatDir.sqrMagnitude > 1e-6f)
        {
            RagdollParent.transform.rotation = Quaternion.LookRotation(flatDir);
        }
    }

    void Update()
    {
        if (!ManagerPL)
        {
            ManagerPL = GameObject.Find("PlayerManage");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("water"))
        {
            // Water sets Stopped, which blocks every later floor or noise reaction. With WaterDes
            // set, a DestroyTimer component is added with TimeW set to 15.
            Stopped = true;
            if (WaterDes)
            {
                DestroyTimer timer = gameObject.AddComponent<DestroyTimer>();
                timer.TimeW = 15f;
            }
            return;
        }
        bool isGrus = other.CompareTag("grus");
        bool isGolv = other.CompareTag("golv");
        bool isNoice = other.CompareTag("Noice");
        if (!isGrus && !isGolv && !isNoice || Stopped || (OnlyOnce && TimesDropped != 0f))
            return;

        if (isGrus)
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource && GrusFall)
            {
                audioSource.PlayOneShot(GrusFall);
            }
        }
        else
        {
            PlayRandomSound();
        }

        if (DestroyOnSound)
        {
            DestroyTimer timer = gameObject.AddComponent<DestroyTimer>();
            // Only a Noice hit on an OnlyOnce ragdoll sets TimeW to 15; in the other cases TimeW
            // is not set here.
            if (isNoice && OnlyOnce)
            {
                timer.TimeW = 15f;
            }
        }

        if (!OnlyOnce)
        {
            ImpactBodyFloor();
            return;
        }
        // With OnlyOnce, the bounce is skipped; instead the parent moves to the Door layer and
        // TimesDropped records the drop, which blocks later hits.
        if (transform.parent)
        {
            transform.parent.gameObject.layer = LayerMask.NameToLayer("Door");
        }
        TimesDropped = 1f;
    }

    IEnumerator DestroyTimer()
    {
        yield return new WaitForSeconds(0.1f);
        LookCamVal = false;
        yield return new WaitForSeconds(7f);
        if (RagdollParent)
        {
            Destroy(RagdollParent);
        }
    }

    public void PlayRandomSound()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource && Sounds != null && Sounds.Length != 0)
        {
            audioSource.PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);
        }
    }

    public void ImpactBodyFloor()
    {
        if (HowManyBumps >= MaxBumps || !NeckRigidbody)
            return;
        NeckRigidbody.isKinematic = false;
        // Velocities are cleared first so each bounce is the same size, whatever the neck was
        // doing before.
        NeckRigidbody.angularVelocity = NeckRigidbody.linearVelocity = Vector3.zero;
        Vector3 forwardDir = RagdollParent ? RagdollParent.transform.forward : transform.forward;
        // The bounce goes mostly upward with a slight forward lean: (f·0.2 + up·0.4) normalized,
        // which for a level forward vector is about 0.45 forward and 0.89 up.
        Vector3 bounceDir = (forwardDir * 0.2f + Vector3.up * 0.4f).normalized;
        NeckRigidbody.AddForce(bounceDir * NeckBounceForce, ForceMode.Impulse);
        Vector3 randomTorque = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-0.5f, 0.5f), Random.Range(-1.5f, 1.5f));
        NeckRigidbody.AddTorque(randomTorque * NeckBounceForce * 0.5f, ForceMode.Impulse);
        NeckRigidbody.AddTorque(Vector3.Cross(forwardDir, Vector3.up) * NeckBounceForce * 0.75f, ForceMode.Impulse);
        HowManyBumps++;
    }

    IEnumerator MoveCamToInitial()
    {
        Vector3 start = CameraPlayer.transform.position;
        float t = 0f;
        while (t < CamMoveDuration)
        {
            t += Time.deltaTime;
            if (!CameraPlayer || !InitialPositionCam)
                yield break;
            // Lerp from the captured start position lands the camera exactly at CamMoveDuration,
            // because Lerp clamps t/CamMoveDuration at 1. The loop stops early if either transform
            // is destroyed.
            CameraPlayer.transform.position = Vector3.Lerp(start, InitialPositionCam.position, t / CamMoveDuration);
            yield return null;
        }
        if (CameraPlayer && InitialPositionCam)
        {
            CameraPlayer.transform.position = InitialPositionCam.position;
        }
    }
}
