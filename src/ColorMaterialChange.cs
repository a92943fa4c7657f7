/*
 * On start, tints the renderer's own material instance with ColorSwitch.
 */
using UnityEngine;

public class ColorMaterialChange : MonoBehaviour
{
    public Renderer Renderer;
    public Color ColorSwitch;
    private void Start()
    {
        Renderer.material.color = ColorSwitch;
    }
}
