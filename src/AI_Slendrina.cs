using UnityEngine;

/// <summary>
/// Slendrina, the enemy the "SlendrinaEnemy" option adds. EnemyController places her at her start
/// spot at the start of each day. While the player's camera has her LookPoint in view, within
/// ViewRange and with nothing but the player in between, she holds the player's attention: the
/// camera shakes and the player can neither enter nor leave a bed or coffin. Staring at her for
/// MaxLookTime seconds kills the player; looking away lets go and starts the count again.
/// </summary>
public class AI_Slendrina : MonoBehaviour
{
    public Camera PlayerCam;
    public PlayerStatus PlayerStatus;
    public Transform LookPoint;
    public float ViewRange = 20f;
    public float MaxLookTime = 5f;
    public float TimerLook;
    public bool PlayerCaughtAttention;

    /// <summary>
    /// Each day she starts without the player's attention.
    /// </summary>
    public void EnemySpawn()
    {
        PlayerCaughtAttention = false;
        TimerLook = 0;
    }

    void Update()
    {
        bool seen = SeenByPlayer();
        // The shake clip changes only when the attention does, so a held clip is not restarted.
        if (seen != PlayerCaughtAttention)
        {
            PlayerCaughtAttention = seen;
            PlayerStatus.ShakeAnim.CrossFade(seen ? "LookAtSlendrina" : "IdleShake");
        }
        if (!seen)
        {
            TimerLook = 0;
            return;
        }
        // The death hides the player, so the next frame finds her unseen and lets go.
        TimerLook += Time.deltaTime;
        if (TimerLook >= MaxLookTime)
        {
            TimerLook = 0;
            PlayerStatus.NormalDeath();
        }
    }

    /// <summary>
    /// A hidden player (in a bed or coffin, or dead) has an inactive camera and cannot see her, nor
    /// can a player in a jumpscare.
    /// </summary>
    bool SeenByPlayer()
    {
        if (!PlayerCam.gameObject.activeInHierarchy || PlayerStatus.IsJumpscared) return false;
        Vector3 eye = PlayerCam.transform.position;
        Vector3 her = LookPoint.position;
        if (Vector3.Distance(eye, her) > ViewRange) return false;
        Vector3 view = PlayerCam.WorldToViewportPoint(her);
        if (!(view.z > 0f && view.x > 0f && view.x < 1f && view.y > 0f && view.y < 1f)) return false;
        return !Physics.Linecast(her, eye, out RaycastHit hit) || hit.collider.CompareTag("Player");
    }

    /// <summary>
    /// Hiding her (CribTrigger turns her house off) lets the player's attention go.
    /// </summary>
    void OnDisable()
    {
        PlayerCaughtAttention = false;
        TimerLook = 0;
    }
}
