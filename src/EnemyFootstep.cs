/*
 * Each frame a downward ray sets a ground code of 1, 2 or 3 from the hit collider's tag, and
 * SoundEffectStep plays a random clip from the House, Grass or Water array for that code.
 */
using UnityEngine;

// Plays footstep sounds depending on the surface the character stands on (grass/house/water),
// detected with a downward raycast.
public class EnemyFootstep : MonoBehaviour
{
    public AudioSource FeetSource;
    public AudioClip[] House;
    public AudioClip[] Grass;
    public AudioClip[] Water;
    public float CurrentGround = 1f;
    public float RayDistance = 1.5f;
    public bool InWater = false;

    private void Start()
    {
        InWater = false;
    }

    private void Update()
    {
        // When nothing is hit within RayDistance, the previous ground code is kept.
        if (!Physics.Raycast(transform.position, Vector3.down, out RaycastHit hitInfo, RayDistance))
        {
            return;
        }

        if (hitInfo.collider.CompareTag("grus"))
        {
            CurrentGround = 2f;
        }
        else if (hitInfo.collider.CompareTag("water"))
        {
            CurrentGround = 3f;
        }
        else if (hitInfo.collider.CompareTag("golv") || hitInfo.collider.CompareTag("Noice"))
        {
            // While InWater is set, floor tags count as water.
            CurrentGround = InWater ? 3f : 1f;
        }
    }

    public void SoundEffectStep()
    {
        if (!FeetSource)
        {
            return;
        }

        AudioClip[] pool = CurrentGround == 1f ? House
            : (CurrentGround == 2f ? Grass
                : (CurrentGround == 3f ? Water : null));

        // An empty or missing array plays nothing.
        if (pool != null && pool.Length > 0)
        {
            FeetSource.PlayOneShot(pool[Random.Range(0, pool.Length)]);
        }
    }
}
