/*
 * On start, turns off collision between this object's MeshCollider and the first Collider on or
 * above the object named otherGameObjectNameIgnore.
 */
using UnityEngine;

public class ItemLogicNoClip : MonoBehaviour
{
    public string otherGameObjectNameIgnore;

    void Start()
    {
        Physics.IgnoreCollision(GameObject.Find(otherGameObjectNameIgnore).GetComponentInParent<Collider>(), GetComponent<MeshCollider>());
    }
}
