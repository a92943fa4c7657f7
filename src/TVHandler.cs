/*
 * Starts a random clip on this TV's video player, then deletes another object named
 * "TVWatch(Clone)" so only one such TV stays.
 */
using UnityEngine;
using UnityEngine.Video;

public class TVHandler : MonoBehaviour
{
    public VideoPlayer videop;
    public VideoClip[] videos;

    public bool canEndProcess;

    public Transform TV;

    void Start()
    {
        // The flag makes the setup one-shot; if it is already set in the inspector, nothing plays.
        if (canEndProcess)
        {
            return;
        }
        videop.clip = videos[Random.Range(0, videos.Length)];
        videop.enabled = true;
        videop.Play();
        GameObject otherTV;
        // Find returns at most one match, so only one other copy is removed per start.
        otherTV = GameObject.Find("TVWatch(Clone)");
        if (otherTV != null && otherTV != TV.gameObject)
        {
            Destroy(otherTV);
        }
        canEndProcess = true;
    }

    void Update()
    {

    }
}
