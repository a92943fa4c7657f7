using UnityEngine;

/// <summary>
/// Security camera on the "CameraBase" object. A shot or a hammer hit smashes it.
/// </summary>
public class CameraSmack : MonoBehaviour
{
    public GameObject CameraWhole;
    public GameObject CameraBroken;
    public AudioClip SmashSound;

    /// <summary>
    /// Swaps the whole camera for the broken one and plays SmashSound. The rename stops the shot
    /// and the interaction ray from matching "CameraBase" again.
    /// </summary>
    public void SmackCam()
    {
        CameraWhole.SetActive(false);
        CameraBroken.SetActive(true);
        AudioSource.PlayClipAtPoint(SmashSound, transform.position);
        gameObject.name = "CameraSmacked";
    }
}
