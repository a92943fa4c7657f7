/*
 * Keeps this object at the offset from Head measured at start, and turns it gradually toward
 * Head's rotation after each frame's updates.
 */
using UnityEngine;

public class FollowHand : MonoBehaviour
{
    Vector3 OffSet;
    public GameObject Head;
    public float RotateSpeed = 3f;

    void Start()
    {
        OffSet = transform.position - Head.transform.position;
    }

    void LateUpdate()
    {
        transform.position = Head.transform.position + OffSet;
        // For example, at 60 fps with RotateSpeed 3, each frame closes about 5% of the remaining
        // angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, Head.transform.rotation, Time.deltaTime * RotateSpeed);
    }
}
