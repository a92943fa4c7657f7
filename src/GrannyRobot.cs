using UnityEngine;

public class GrannyRobot: MonoBehaviour { //Alternate robot design for Granny.
    public GameObject Design, OldDesign, CamGranny;
    public Transform NewPos1;
    public AI_Granny Granny;
    public Animation NewAnim1;
    public AnimationClip NewIdle1, NewWalk1, NewBed1, NewHit1;
    public GameObject NavGrandpaRename;
    public AudioSource Jump1, ISee1;

    void Start () {
        if (PlayerPrefs.GetInt("RoboDesigns") != 1) { return; }; //Robot not active? Then don't.
        // Setting the parent keeps the camera's world position; it only follows NewPos1 from here
        // on.
        Design.SetActive(true); CamGranny.transform.parent = NewPos1; OldDesign.SetActive(false); //New design

        Granny.Idle = NewIdle1; Granny.WalkAnim = NewWalk1; Granny.JumpscarePlayer = NewHit1; //Idle-Walk-Hit
        // Search reuses the idle clip, so searching looks the same as standing.
        Granny.Search = NewIdle1; Granny.Anim = NewAnim1; //Search clip, new anim component
        
        // A pitch of 2 plays the jump sound an octave higher and at double speed.
        Jump1.pitch = 2f; ISee1.pitch = 1.8f; //Pitch up.
        // Any lookup by the object's former name will no longer find it.
        NavGrandpaRename.name = "NavNoMoreSleep"; //Tell it to be different (as it shouldn't activate here)
    } //End start

}
