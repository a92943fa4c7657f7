/*
 * While the agent is on a NavMesh, eases Target's pitch toward the slope of ground found by a
 * short downward raycast against Layer.
 */
using UnityEngine;
using UnityEngine.AI;

public class MomAlign : MonoBehaviour
{

    public NavMeshAgent agent;
    public float RotMax = 3;
    public Transform Target;
    public LayerMask Layer;
    void Update()
    {
        if (agent.isOnNavMesh)
        {
            AlignToGround();
        }
    }

    public void AlignToGround()
    {
        RaycastHit hit; 
        // The ray starts 0.5 above Target and reaches 2 down, so it finds ground up to 1.5 below.
        Vector3 rayStart = Target.position + Vector3.up * 0.5f;
        if (Physics.Raycast(rayStart, Vector3.down, out hit, 2,Layer))
        {
            Quaternion myRot = Quaternion.FromToRotation(Target.up, hit.normal) * Target.rotation;

                // Only the aligned rotation's x angle is kept, yaw and roll stay, and Lerp by
                // deltaTime*RotMax smooths the turn.
                Quaternion targetRot = Quaternion.Euler(myRot.eulerAngles.x, Target.eulerAngles.y, Target.eulerAngles.z);

                Target.rotation = Quaternion.Lerp(
                    Target.rotation,
                    targetRot,
                    Time.deltaTime * RotMax
                );

        }
    }
}
