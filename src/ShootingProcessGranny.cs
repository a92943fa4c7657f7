/*
 * Drives granny's weapons. Start sets animation speeds from the difficulty stored in PlayerPrefs
 * and disables the component when GrannyWP is zero. Update keeps the spray point aimed at the
 * player and shows the charged dart models whenever the ShootDart clip is not playing. ShootDart
 * and UseSpray spawn a dart or a spray projectile and launch it forward with an impulse.
 */
using UnityEngine;

public class ShootingProcessGranny : MonoBehaviour
{
    public Transform SpraySP;
    public GameObject SprayEnergy;
    public float ForceSendSprayEnergy = 15f;
    public ParticleSystem SprayEffect;
    public Transform DartSP;
    public GameObject DartShoot;
    public float ForceSend;
    public AudioSource ShootDartS;
    public GameObject Uncharged;
    public GameObject Charged;
    public GameObject DartIn;
    public AI_Granny AI;
    public Transform Player;
    public Transform PlayerLeft;
    public Transform PlayerRight;
    public Animation Anim;

    private void Start()
    {
        if(Anim && Anim["UsePepperSpray"] != null) Anim["UsePepperSpray"].speed = 1.1f;

        // Clamping keeps the index inside the six-entry table: a stored 7 uses 2.5, and a stored 3
        // uses 1.8.
        int CurDiff = Mathf.Clamp(PlayerPrefs.GetInt("Diff"), 0, 5);
        float[] Speeds = { 1.1f, 1.3f, 1.4f, 1.8f, 2.3f, 2.5f };
        if(Anim && Anim["ShootDart"] != null) Anim["ShootDart"].speed = Speeds[CurDiff];

        // Disabling stops Update only; ShootDart and UseSpray can still be called directly.
        if(PlayerPrefs.GetInt("GrannyWP") == 0) enabled = false;
    }

    private void Update()
    {
        if(SpraySP && Player) SpraySP.LookAt(Player.position);

        // While the dart clip plays, the models stay as they are, so the loaded look returns only
        // after the shot animation ends.
        if(Anim && Anim.IsPlaying("ShootDart")) return;

        if(Uncharged) Uncharged.SetActive(false);
        if(Charged) Charged.SetActive(true);
        if(DartIn) DartIn.SetActive(true);
    }

    public void ShootDart()
    {
        if(!DartSP || !DartShoot) return;

        // Integer Random.Range excludes its upper bound, so each side has an even chance; an unset
        // side leaves DartSP at its current facing.
        Transform Target = Random.Range(0, 2) == 0 ? PlayerLeft : PlayerRight;
        if(Target) DartSP.LookAt(Target.position);

        var SpawnedDart = Instantiate(DartShoot, DartSP.position, DartSP.rotation);
        var Rb = SpawnedDart.GetComponent<Rigidbody>();

        if(Rb) Rb.AddForce(SpawnedDart.transform.forward * ForceSend, ForceMode.Impulse);
        if(ShootDartS) ShootDartS.Play();
    }

    public void UseSpray()
    {
        if(!SpraySP || !SprayEnergy) return;

        var SpawnedEnergy = Instantiate(SprayEnergy, SpraySP.position, SpraySP.rotation);
        var Rb = SpawnedEnergy.GetComponent<Rigidbody>();

        if(Rb) Rb.AddForce(SpawnedEnergy.transform.forward * ForceSendSprayEnergy, ForceMode.Impulse);
        if(SprayEffect)
        {
            SprayEffect.Play();
            var Aud = SprayEffect.GetComponent<AudioSource>();
            if(Aud) Aud.Play();
        }
    }
}
