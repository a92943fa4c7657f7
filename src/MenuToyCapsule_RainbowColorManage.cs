using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuToyCapsule_RainbowColorManage : MonoBehaviour
{
    public GameObject RainbowGlow;

    public Renderer Renderer;

    public string SpecificName;

    private void Update()
    {
        // Renderer.material returns this renderer's own material instance, created on first
        // access.
        Texture tex = Renderer.material.mainTexture;

        // Only show the glow if the texture is non-null and its name starts with SpecificName
        RainbowGlow.SetActive(tex != null && tex.name.StartsWith(SpecificName));
    }
}
