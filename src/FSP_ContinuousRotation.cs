/*
 * Spins the object every frame by X, Y and Z degrees per second, around its own axes when local is
 * set and world axes otherwise.
 */
using UnityEngine;

public class FSP_ContinuousRotation : MonoBehaviour
{
    public float X;
    public float Y;
    public float Z;
    public bool local;

    void Update()
    {
        transform.Rotate(Time.deltaTime * X, Time.deltaTime * Y, Time.deltaTime * Z, local ? Space.Self : Space.World);
    }
}
