/*
 * On start, detaches ItemStuff from its parent and places it at ItemStuffPoint's world position
 * and rotation.
 */
using UnityEngine;

public class MelonBlown : MonoBehaviour
{
    public Transform ItemStuffPoint;
    public GameObject ItemStuff;
    void Start()
    {
        ItemStuff.transform.parent = null;
        ItemStuff.transform.position = ItemStuffPoint.position;
        ItemStuff.transform.rotation = ItemStuffPoint.rotation;
    }
}
