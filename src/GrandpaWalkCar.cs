using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class GrandpaWalkCar:MonoBehaviour{
    /// <summary>
    /// The x position starts here and rises 15 units per second, so after 4 seconds it is 91.81.
    /// The y and z values stay fixed in local space.
    /// </summary>
    public float CurrentWalkV = 31.81f;
    public float MaxWalkReach = 123.42f;
    public float SpeedWalkThere = 15f;
    public Animation Anim;

    private void Start(){ Anim.Play("Grandpa_Wander"); } //Play anim

    private void Update(){
        Anim["Grandpa_Wander"].speed = 1.7f; //Walk anim speed

        // Uses the value from before this frame's increment.
        transform.localPosition = new Vector3(CurrentWalkV, -52.24f, -9.84f); //Set pos
        CurrentWalkV += (Time.deltaTime * SpeedWalkThere); //Set pos - go >>
    }
}
