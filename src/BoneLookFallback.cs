using UnityEngine;
using com.ootii.Actors.BoneControllers;

/// <summary>
/// Head look-at for a BoneController that has no LookAtMotor. The enemies call SetTarget right
/// after setting the motor's target. Where the controller has a motor this does nothing; otherwise,
/// while the controller is enabled, the head turns to face the target each frame after Update.
/// </summary>
public class BoneLookFallback : MonoBehaviour
{
    public BoneController Controller;
    public Transform Head;
    public Transform Target;

    /// <summary>
    /// The first call adds the fallback to the controller's object. Its head is the first child,
    /// searched depth first, whose name contains "head", or else the controller's own transform.
    /// </summary>
    public static void SetTarget(BoneController controller, Transform target)
    {
        BoneLookFallback look = controller.GetComponent<BoneLookFallback>();
        if (look == null)
        {
            look = controller.gameObject.AddComponent<BoneLookFallback>();
            look.Controller = controller;
            look.Head = FindHead(controller.transform);
            if (look.Head == null) look.Head = controller.transform;
        }
        look.Target = target;
    }

    void LateUpdate()
    {
        if (!Controller.enabled || Target == null || Controller.GetMotor<LookAtMotor>() != null) return;
        Vector3 dir = Target.position - Head.position;
        // A target at the head itself gives no direction, so the head keeps its rotation.
        if (dir.sqrMagnitude > 0.000001f)
            Head.rotation = Quaternion.LookRotation(dir);
    }

    static Transform FindHead(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name.ToLowerInvariant().Contains("head")) return child;
            Transform found = FindHead(child);
            if (found != null) return found;
        }
        return null;
    }
}
