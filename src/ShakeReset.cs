/*
 * Snaps this object's world rotation back to zero Euler angles whenever ResetLogic is called.
 */
using UnityEngine;

public class ShakeReset : MonoBehaviour
{
    public void ResetLogic()
    {
        this.transform.eulerAngles = Vector3.zero;
    }
}
