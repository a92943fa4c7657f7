/*
 * Handlers for the guillotine game-over. Granny crossfades to the stare or pull animation.
 * GuillotineAction spawns noise at the cut area, plays the blade sound and animation, and starts
 * the end coroutine on GuillotineAnim itself. The rest forwards to Gameovers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class EndCam2 : MonoBehaviour
{
    public Image Black;
    public Animation Granny;
    public Gameovers GO;
    public GuillotineAnim GAnim;
    public void GrannyComes() => Granny.CrossFade("GameOver_GuillotineStare");
    public void GuillotineAction()
    {
        Instantiate(GAnim.NoiseOBJ, GAnim.CutArea.transform.position, GAnim.CutArea.transform.rotation);
        AudioSource.PlayClipAtPoint(GAnim.SoundGuillotine, GAnim.Gj.transform.position);
        GAnim.anim.Play("giljotinOn");
        GAnim.StartCoroutine(GAnim.WaitForAnimationEnd1());
    }
    public void GrannyPull() => Granny.CrossFade("GameOver_GuillotinePull");
    public void Send() => GO.EndProcess();
    public void Fade() => GO.Fadin = true;
    public void FadeOut() => GO.Fadin = false;
}
