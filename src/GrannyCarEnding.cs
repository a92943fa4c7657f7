using UnityEngine;

public class GrannyCarEnding:MonoBehaviour{
    public Animation GrannyAnim;
    public float SpeedWalk = 1.7f;

    //Granny walks.
    public void GrannyWalk(){ GrannyAnim.Play("Granny_Wander"); GrannyAnim["Granny_Wander"].speed = SpeedWalk; } //Play anim

    //Granny stops walking.
    public void EndGrannyWalk(){ GrannyAnim.CrossFade("idle_3", 0.8f); } //Don't persist the walking anim - remove it.
}
