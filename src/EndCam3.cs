/*
 * Handlers for the car game-over. ReverseE and ForwardE play the engine sounds with the back or
 * front clip; ForwardE sets the "CarForward" state to 0.7 speed first. StartCar shows the start
 * effects, hides the installed car parts and the hood if one is assigned, and shows the spirit.
 * The rest forwards to Gameovers.
 */
using UnityEngine;
using UnityEngine.UI;
public class EndCam3 : MonoBehaviour
{
    public Image Black;
    public Gameovers GO;
    public GameObject Start, Wave;
    public AudioSource Reverse, Forward;
    public Animation Car;
    public AnimationClip Front, Back;
    public GameObject GrannyInCar;
    public GameObject SparkPut, EnginePut, BatteryPut, CarHood, SlendrinaSpiritCar;
    public void SpawnHer() => GrannyInCar.SetActive(true);
    public void ReverseE() { Reverse.Play(); Car.Play(Back.name); }
    public void ForwardE() { Forward.Play(); Car["CarForward"].speed = 0.7f; Car.Play(Front.name); }
    public void StartCar()
    {
        Start.SetActive(true);
        Wave.SetActive(true);
        SparkPut.SetActive(false);
        EnginePut.SetActive(false);
        BatteryPut.SetActive(false);
        if (CarHood != null) CarHood.SetActive(false);
        SlendrinaSpiritCar.SetActive(true);
    }
    public void Send() => GO.EndProcess();
    public void Fade() => GO.Fadin = true;
    public void FadeOut() => GO.Fadin = false;
}
