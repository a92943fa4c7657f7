using UnityEngine;
using UnityEngine.AI;

public class NavAgentDrop : MonoBehaviour
{
    public NavMeshObstacle NavObstacle;
    public GameObject ParentDetectable;

    void Update()
    {
        // Use the assigned parent if set, otherwise get the parent's GameObject
        GameObject targetParent = ParentDetectable != null ? ParentDetectable : transform.parent.gameObject;

        // Disable carving if the parent is on the "Door" layer
        NavObstacle.carving = targetParent.layer != LayerMask.NameToLayer("Door");
    }
}
