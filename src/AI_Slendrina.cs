using UnityEngine;

/// <summary>
/// Slendrina, the enemy the "SlendrinaEnemy" option adds. EnemyController places her at her start
/// spot at the start of each day. While the player's camera has her LookPoint in view, within
/// ViewRange and with nothing but the player in between, she holds the player's attention: the
/// camera shakes and the player can neither enter nor leave a bed or coffin. Looking away lets go.
/// </summary>
public class AI_Slendrina : MonoBehaviour
{
    public Camera PlayerCam;
    public PlayerStatus PlayerStatus;
    public Transform LookPoint;
    public float ViewRange = 20f;
    public bool PlayerCaughtAttention;

    /// <summary>
    /// Each day she starts without the player's attention.
    /// </summary>
    public void EnemySpawn()
    {
        PlayerCaughtAttention = false;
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
    }
}
