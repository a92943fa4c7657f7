/*
 * The first time an object named "GarageDoorDel3" enters its trigger, plays LightOver, recolours
 * the second material to ShutdownColor and makes the Rigidbody dynamic so the bulb falls.
 */
using UnityEngine;

public class LightBulbFall : MonoBehaviour
{
    public bool Fell = false;
    public AudioClip LightOver;
    public Renderer Renderer;
    public Color ShutdownColor;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name == "GarageDoorDel3" && !Fell)
        {
            Fell = true;
            AudioSource.PlayClipAtPoint(LightOver, transform.position);
            // Renderer.materials returns per-renderer instances, so only this bulb changes; index
            // 1 needs at least two materials.
            Renderer.materials[1].color = ShutdownColor;
            Rigidbody rb = GetComponent<Rigidbody>();
            if(rb != null)
            {
                rb.isKinematic = false;
            }
        }
    }
}
