using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class HPA:MonoBehaviour{ //Checks puzzle completion for the holiday routes.
    public HandlePuzzles Puzzles;

    //"EX_AllRouteNo": Holiday Edition, no extras
    //"EX_AllRouteYes": Holiday Edition, extras
    public bool SetHolRoutesUp;

    /// <summary>
    /// This check runs every frame. The flags below are only ever set here, never cleared.
    /// </summary>
    void Update(){
        bool allRoutesDone = Puzzles.PlacedEnginePart && Puzzles.PlacedCarBattery && Puzzles.usedSparkPlug && Puzzles.openedPort && Puzzles.SkruvEngine == 6f && Puzzles.TankFuelled && Puzzles.IsDoorFree && Puzzles.PlacedStick && Puzzles.UsedChainCutter && Puzzles.UsedRustyPadlock;
        
        if (PlayerPrefs.GetInt("Diff") == 3) { //Holiday Edition (Route-script)
            if (PlayerPrefs.GetInt("Extras") == 1) { //Extras enabled. This ends you up differently.
                if (allRoutesDone && Puzzles.RechargedRobot && PlayerPrefs.GetInt("GlitchesAndShit") == 0) {
                    PlayerPrefs.SetInt("EX_AllRouteYes", 1); //Signal to the rooms for visual effect.
                }
            }
            else {
                if (allRoutesDone && PlayerPrefs.GetInt("GlitchesAndShit") == 0) {
                    PlayerPrefs.SetInt("EX_AllRouteNo", 1); //Signal to the rooms for visual effect.
                }
            }
        }
        
        else if (PlayerPrefs.GetInt("Diff") == 5 && PlayerPrefs.GetInt("Extras") == 1 && allRoutesDone && Puzzles.RechargedRobot) { //Evening
            //Needs Granny and Grandpa (cane or shotgun) enabled.
            if (PlayerPrefs.GetInt("Granny") == 1 && (PlayerPrefs.GetInt("Grandpa") == 1 || PlayerPrefs.GetInt("Grandpa") == 2)) { SetHolRoutesUp = true; }
        }
    }
}
