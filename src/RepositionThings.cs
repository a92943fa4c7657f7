/*
 * At Start, moves this object to NewPosition in its parent's local space and, if Coloring is set,
 * sets the color of Obj's material.
 */
using UnityEngine;

public class RepositionThings : MonoBehaviour
{
    public Vector3 NewPosition;
    public bool Coloring; 
    public Renderer Obj;

    private void Start()
    {
        transform.localPosition = NewPosition;
        if (Coloring)
        {
            Obj.material.color = new Color(0.745283f, 0.745283f, 0.745283f, 1); 
        }
    }
    
}
