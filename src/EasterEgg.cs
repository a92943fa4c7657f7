/*
 * Bounces an egg around under physics after StartEggBumping, then turns it into a random reward or
 * hazard. Each collision while bumping adds to TimesBumped and sends the egg off the surface.
 * Update also kicks it again whenever its speed drops below 1.5. After more than ten bumps, Update
 * opens it with RandomGift, which spawns the effects and destroys the egg.
 */
using UnityEngine;
public class EasterEgg : MonoBehaviour
{
    public GameObject Ammo, Dart, BearTrap, BearTrapNM, Explosion, GranpaRag;
    public AudioClip Sound, EasterEggBump, fart;
    public GameObject Bum;
    public bool EggOpened, BumpingOn;
    public float TimesBumped, LaunchBumpForce;

    void Update()
    {
        if (EggOpened) return;
        if (TimesBumped > 10f)
        { EggOpened = true; RandomGift(); return; }
        Rigidbody rb = GetComponent<Rigidbody>();
        if (!rb || rb.linearVelocity.magnitude >= 1.5f || !BumpingOn) return;
        Vector3 dir = (Random.onUnitSphere + transform.forward * 0.3f).normalized;
        // Clamping y keeps each kick mostly horizontal, between a slight downward and a moderate
        // upward tilt.
        dir.y = Mathf.Clamp(dir.y, -0.2f, 0.5f);
        rb.AddForce(dir * LaunchBumpForce, ForceMode.VelocityChange);
    }
    public void StartEggBumping()
    {
        BumpingOn = true;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (!rb) return;
        rb.isKinematic = false;
        rb.AddForce(transform.forward * LaunchBumpForce, ForceMode.VelocityChange);
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (!BumpingOn) return;
        TimesBumped += 1;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (!rb) return;
        // Reflects the incoming direction off the first contact normal, then adds random spread so
        // the bounces vary.
        Vector3 dir = Vector3.Reflect(rb.linearVelocity.normalized, collision.contacts[0].normal);
        dir = (dir + Random.insideUnitSphere * 0.6f).normalized;
        dir.y = Mathf.Clamp(dir.y, -0.2f, 0.5f);
        rb.linearVelocity = dir * LaunchBumpForce;
        AudioSource.PlayClipAtPoint(EasterEggBump, transform.position);
    }
    public void RandomGift()
    {
        AudioSource.PlayClipAtPoint(Sound, transform.position);
        Instantiate(Bum, transform.position, transform.rotation);
        int diff = PlayerPrefs.GetInt("Diff");
        // Difficulty 4 or 5 turns cases 0, 3 and 5 into only a fart sound. Random.Range with ints
        // excludes 6, so cases 0 to 5 are equally likely.
        bool nightmare = diff == 4 || diff == 5;
        switch (Random.Range(0, 6))
        {
            case 0: if (nightmare) Fart(); else Spawn(GranpaRag); break;
            case 1: Spawn(Dart); break;
            case 2: Spawn(Explosion); break;
            case 3: if (nightmare) Fart(); else for (int i = 0; i < 7; i++) Spawn(Ammo); break;
            case 4: Spawn(PlayerPrefs.GetInt("Textures") == 1 ? BearTrapNM : BearTrap); break;
            case 5: if (nightmare) Fart(); else Spawn(Ammo); break;
        }
        Destroy(gameObject);
    }
    void Spawn(GameObject prefab) => Instantiate(prefab, transform.position, transform.rotation);
    void Fart() => AudioSource.PlayClipAtPoint(fart, transform.position);
}
