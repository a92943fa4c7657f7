/*
 * HitSwitch flips CameraTarget on or off, shows Screen only when now on, and plays the sound every
 * press.
 */
using UnityEngine;

public class MonitorSubBasement : MonoBehaviour
{
    public AudioSource Audio;
    public GameObject CameraTarget;
    public Renderer Screen;

   public void HitSwitch()
    {
        bool IsOn = !CameraTarget.activeSelf;
        CameraTarget.SetActive(IsOn);
        Screen.enabled = IsOn;
        Audio.Play();

    }
}
