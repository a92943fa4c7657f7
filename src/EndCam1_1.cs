/*
 * Animation-event handlers for a game-over camera: they turn on blood effects, activate the second
 * camera and toggle the Gameovers fade. Each is a one-line action and holds no state.
 */
using UnityEngine;
using UnityEngine.UI;
public class EndCam1_1 : MonoBehaviour
{
    public GameObject BloodScreen, BloodImpact1, BloodImpact2, BloodOnGroundNear;
    public Image Black;
    public GameObject Cam2;
    public Gameovers GO;
    public void BloodImpactInitial() => BloodImpact1.SetActive(true);
    public void BloodOnTheGroundAppears() => BloodOnGroundNear.SetActive(true);
    public void BloodSc() { BloodScreen.SetActive(true); BloodImpact2.SetActive(true); }
    public void CamSwitch() => Cam2.SetActive(true);
    public void Fade() => GO.Fadin = true;
    public void FadeOut() => GO.Fadin = false;
}
