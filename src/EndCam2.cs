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
        GuillotineAnim g = GAnim;
        // Repeats the guillotine's noise, sound and animation.
        Instantiate(g.NoiseOBJ, g.CutArea.transform.position, g.CutArea.transform.rotation);
        AudioSource.PlayClipAtPoint(g.SoundGuillotine, g.Gj.transform.position);
        g.anim.Play("giljotinOn");
        // The coroutine runs on GuillotineAnim, so it stops if that object is disabled rather than
        // this camera.
        g.StartCoroutine(g.WaitForAnimationEnd1());
    }
    public void GrannyPull() => Granny.CrossFade("GameOver_GuillotinePull");
    public void Send() => GO.EndProcess();
    public void Fade() => GO.Fadin = true;
    public void FadeOut() => GO.Fadin = false;
}
