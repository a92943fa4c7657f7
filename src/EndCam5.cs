/*
 * Game-over handlers that play Granny's laugh at GrannyPoint and forward ending and fade requests
 * to Gameovers.
 */
using UnityEngine;
using UnityEngine.UI;
public class EndCam5 : MonoBehaviour
{
    public Image Black;
    public Gameovers GO;
    public AudioClip Laugh;
    public Transform GrannyPoint;
    public void GrannyLaugh() => AudioSource.PlayClipAtPoint(Laugh, GrannyPoint.position);
    public void Send() => GO.EndProcess();
    public void Fade() => GO.Fadin = true;
    public void FadeOut() => GO.Fadin = false;
}
