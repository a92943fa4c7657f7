/*
 * Plays impact sounds and spawns noise objects when the object enters tagged trigger colliders,
 * and returns the parent rigidbody to a reset point when it reaches the ResetFloor. OnTriggerEnter
 * sorts each contact into one of three cases: water, floor-type tags, or the ResetFloor object.
 * Floor contacts call PlayRandomSound. That method plays the chosen clip from a newly created
 * GameObject whose AudioSource copies this object's source settings. Entering water sets Stopped,
 * and from then on floor contacts are ignored.
 */
using UnityEngine;
public class SoundTrigger : MonoBehaviour
{
    public AudioClip[] Sounds;
    public AudioClip Water;
    public GameObject NoiseOBJ_Granny;
    public GameObject NoiseOBJ_Grandpa;
    public GameObject SpawnBack;
    public bool OnlyOnce;
    public float TimesDropped;
    public bool CanWater;
    public bool Stopped;
    public bool AlertsGrandpa;
    public bool DestroyOnSound;
    public bool WaterDes;
    private void Start()
    {
        // Filled by a scene lookup by name; if no "ObjectResetPoint" exists it stays null, and the
        // reset branch then returns before moving anything.
        SpawnBack = GameObject.Find("ObjectResetPoint");
    }
    private void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag;
        if (tag == "water")
        {
            // Stopped is never cleared here, so after one water contact the object makes no more
            // floor noise; with WaterDes it also gets a DestroyTimer whose TimeW is set to 15.
            Stopped = true;
            if (WaterDes) { gameObject.AddComponent<DestroyTimer>(); DestroyTimer DT = GetComponent<DestroyTimer>(); if (DT) { DT.TimeW = 15f; } }
            return;
        }
        if (tag == "golv" || tag == "Noice")
        {
            if (Stopped) return;
            // A "golv" contact spawns the Granny noise object and may spawn Grandpa's, while a
            // "Noice" contact only plays a sound.
            bool IsGrannyNoise = tag == "golv";

            if (IsGrannyNoise)
                Instantiate(NoiseOBJ_Granny, transform.position, transform.rotation);

            // Without OnlyOnce every floor contact plays a sound. With OnlyOnce, TimesDropped acts
            // as a 0/1 flag, so only the first contact plays and later ones only spawn noise
            // objects.
            if (!OnlyOnce)
            {
                if (DestroyOnSound) gameObject.AddComponent<DestroyTimer>();
                PlayRandomSound();
            }
            else if (TimesDropped == 0f)
            {
                PlayRandomSound();
                // On "golv" the DestroyTimer keeps its own TimeW; on "Noice" it is set to 15.
                if (DestroyOnSound) { gameObject.AddComponent<DestroyTimer>(); if (!IsGrannyNoise) GetComponent<DestroyTimer>().TimeW = 15f; }
                if (transform.parent) transform.parent.gameObject.layer = LayerMask.NameToLayer("Door");
                TimesDropped = 1f;
            }

            if (IsGrannyNoise && AlertsGrandpa)
                Instantiate(NoiseOBJ_Grandpa, transform.position, transform.rotation);
            return;
        }
        // Any other contact is ignored unless the collider's GameObject is named exactly
        // "ResetFloor".
        if (other.gameObject.name != "ResetFloor") return;
        Transform rp = transform.parent;
        Rigidbody rb = rp ? rp.GetComponent<Rigidbody>() : null;
        if (!rb) return;
        // The rigidbody is made kinematic and its velocity is zeroed before teleporting, so it
        // arrives at the reset point at rest before physics resumes.
        rb.isKinematic = true;
        rb.linearVelocity = Vector3.zero;
        if (!SpawnBack) return;
        rp.position = SpawnBack.transform.position;
        rb.isKinematic = false;
        GameObject PickRayObj = GameObject.Find("PickRay");
        // PickRay is found by name and told FellObjectBackyard only after a successful move.
        if (PickRayObj != null) { PickRay PR = PickRayObj.GetComponent<PickRay>(); if (PR) PR.FellObjectBackyard(); }
    }
    public void PlayRandomSound()
    {
        if (Sounds == null || Sounds.Length == 0) return;

        // Random.Range with int arguments excludes the upper bound, so with 3 clips the index is
        // 0, 1 or 2.
        int randomIndex = UnityEngine.Random.Range(0, Sounds.Length);

        // The parent is required because its name goes into the spawned object's name, and the
        // local AudioSource is required because it supplies the playback settings.
        if (!transform.parent) return;
        AudioSource Source = GetComponent<AudioSource>();
        if (!Source) return;
        GameObject SFX = new GameObject("SoundDrop" + transform.parent.name);
        SFX.transform.position = transform.position;
        AudioSource SFXAudio = SFX.AddComponent<AudioSource>();
        SFXAudio.clip = Sounds[randomIndex];
        SFXAudio.volume = Source.volume;
        SFXAudio.pitch = Source.pitch;
        SFXAudio.spatialBlend = Source.spatialBlend;
        SFXAudio.minDistance = Source.minDistance;
        SFXAudio.maxDistance = Source.maxDistance;
        SoundSelfDestruct SSD = SFX.AddComponent<SoundSelfDestruct>();
        SSD.Audio = SFXAudio;
        SFXAudio.Play();
        // AbleToDestruct is set only after Play has started, so SoundSelfDestruct receives a
        // source that is already playing.
        SSD.AbleToDestruct = true;
    }
}
