using UnityEngine;

public class GroundFollower:MonoBehaviour{ //Keeps the object snapped to the ground.
    public float HeightOffset = 0.05f;             //Small lift so sprite doesn't intersect floor
    public float MaxRayDistance = 10f;             //Raycast length
    public LayerMask GroundMask;                   //Assign only ground layer in Inspector

    void Update(){
        RaycastHit hit;

        //Cast downward from slightly above the sprite
        if(Physics.Raycast(transform.position + Vector3.up * 0.5f, Vector3.down, out hit, MaxRayDistance, GroundMask)){
            Vector3 pos = transform.position;
            // For example, ground at y = 2 puts the object at y = 2.05.
            pos.y = hit.point.y + HeightOffset;                                 //Snap to ground + offset
            transform.position = pos;
        }
    }
}
