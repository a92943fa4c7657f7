/*
 * Handlers for the eating game-over camera. GrannyComes places Granny at the eating point, plays
 * the eating animation at triple speed, hides the renderers in GO.GrannyWPs and swaps the teeth
 * models. The other methods forward ending, fade and Grandpa repositioning to Gameovers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class EndCam1_2 : MonoBehaviour
{
    public Image Black;
    public GameObject Granny;
    public Animation AnimGranny;
    public Transform EatingPosition;
    public Gameovers GO;
    public void GrannyComes()
    {
        AnimGranny.Play("GameOver_EatingPlayer");
        AnimGranny["GameOver_EatingPlayer"].speed = 3f;
        Granny.transform.position = EatingPosition.position;
        Granny.transform.rotation = EatingPosition.rotation;
        Granny.SetActive(true);
        foreach (Renderer r in GO.GrannyWPs) r.enabled = false;
        GO.Creepyteeth.SetActive(true); GO.Oldteeth.SetActive(false);
    }
    public void Send() => GO.EndProcess();
    public void Fade() => GO.Fadin = true;
    public void FadeOut() => GO.Fadin = false;
    public void GrandpaReposition() => GO.BasementSwitchGrandpaPosition();
}
