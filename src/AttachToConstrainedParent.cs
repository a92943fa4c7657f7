/*
 * Keeps this object at a fixed offset in the parent's space, and with forceIt set it flattens each
 * child's local height to zero.
 */
using UnityEngine;

public class AttachToConstrainedParent : MonoBehaviour
{
    public Transform parent;
    public bool forceIt;

    public Vector3 localPos;
    public bool attached;

    void Start()
    {
        // The offset is captured once, so later parent moves, turns or scaling carry this object
        // along.
        localPos = parent.InverseTransformPoint(transform.position);
        attached = true;
    }

    void LateUpdate()
    {
        if (attached)
        {
            transform.position = parent.TransformPoint(localPos);
        }

        if (!forceIt)
        {
            return;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            var pos = child.localPosition;
            child.localPosition = new Vector3(pos.x, 0, pos.z);
        }
    }
}
