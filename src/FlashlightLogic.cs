/*
 * When the "FlashLightIsOn" preference is 1, records the renderer's original materials and their
 * main textures. It then switches the renderer's own material copies to the Standard shader or an
 * optional shader, recolors them dark grey, white or a custom color, and can set them to alpha
 * cutout. When the preference is not 1, the component removes itself at start. Afterwards, Update
 * keeps putting the recorded textures back onto the renderer's materials whenever they differ.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class FlashlightLogic : MonoBehaviour
{
    public Renderer Render;
    public Color ColorMat;
    public Color SecondaryOptionalColor;
    public Shader ShaderOptional;

    public Material[] OriginalMaterials;
    public Texture[] OriginalTextures;

    public bool Whiteis = true;
    public bool CustomColor;
    public bool FullyDarkColorItUp = true;
    public float MetallicValue = 1;
    public bool AlwaysStandard = true;
    public bool CastShadows = true;
    public bool GlossDown;
    public bool SecondaryMaterialColor;
    public bool DisableEmission;
    public bool CheckTheOriginal = true;
    public bool CutOut;

    void Start()
    {
        // Falls back to the Renderer on this GameObject when none is assigned.
        if (Render == null && GetComponent<Renderer>() != null)
            Render = GetComponent<Renderer>();

        bool lightIsOn = PlayerPrefs.GetInt("FlashLightIsOn") == 1;

        if (Render && lightIsOn)
        {
            // This snapshot is taken before Render.materials is read, because that read replaces
            // the renderer's materials with per-renderer copies; the snapshot therefore still
            // holds the shared assets.
            OriginalMaterials = Render.sharedMaterials;
            OriginalTextures = new Texture[OriginalMaterials.Length];
            for (int i = 0; i < OriginalMaterials.Length; i++)
            {
                if (OriginalMaterials[i] != null)
                    OriginalTextures[i] = OriginalMaterials[i].mainTexture;
            }
        }

        if (!lightIsOn)
        {
            // Removes only this component, not its GameObject; the return skips the material
            // changes.
            Destroy(GetComponent<FlashlightLogic>());
            return;
        }

        // Render.materials returns copies used by this renderer alone, so the shared material
        // assets are not changed.
        foreach (var m in Render.materials)
        {
            // If neither AlwaysStandard nor ShaderOptional applies, Start returns at the first
            // material, skipping all later materials and the secondary color step.
            if (AlwaysStandard) m.shader = Shader.Find("Standard");
            else if (ShaderOptional != null) m.shader = ShaderOptional;
            else return;

            if (CastShadows) { Render.shadowCastingMode = ShadowCastingMode.On; Render.receiveShadows = true; }

            // The color branches are checked in order: dark grey unless CustomColor is set, white
            // only when FullyDarkColorItUp is off, then the custom color. For example, with
            // FullyDarkColorItUp and CustomColor both on, the first two branches are skipped and
            // ColorMat is used. If no branch matches, Start returns.
            if (FullyDarkColorItUp && !CustomColor)
            {
                // Kept all lit Low Poly Models this way: Dark lit via added shadows, but not too dark
                Color tc = Render.material.color;
                // The alpha is taken from the renderer's first material (Render.material), not
                // from m.
                m.color = new Color(0.4717f, 0.4717f, 0.4717f, tc.a);
                m.SetFloat("_Metallic", MetallicValue);
                if (GlossDown) m.SetFloat("_Glossiness", 0f);
            }
            else if (Whiteis && !FullyDarkColorItUp)
            {
                m.color = Color.white;
                if (GlossDown) m.SetFloat("_Glossiness", 0f);
            }
            else if (CustomColor)
            {
                m.color = ColorMat;
                m.SetFloat("_Metallic", MetallicValue);
                if (GlossDown) m.SetFloat("_Glossiness", 0f);
            }
            else return;

            // A bump scale of zero flattens any normal map.
            m.SetFloat("_BumpScale", 0f);

            // _Mode 1 is the Standard shader's cutout mode; the blend, depth-write, keyword, queue
            // and tag settings are set by hand because setting _Mode alone does not change them.
            if (CutOut)
            {
                // Alpha testing for See Through Shaders
                m.SetFloat("_Mode", 1);
                if (m.HasProperty("_Cutoff")) m.SetFloat("_Cutoff", 0.5f);
                m.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                m.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                m.SetInt("_ZWrite", 1);
                m.DisableKeyword("_ALPHABLEND_ON");
                m.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                m.EnableKeyword("_ALPHATEST_ON");
                m.renderQueue = (int)UnityEngine.Rendering.RenderQueue.AlphaTest;
                m.SetOverrideTag("RenderType", "TransparentCutout");
            }
        }

        // Runs after the loop, so it overrides the color the loop gave the first material; it is
        // reached only if no branch returned early.
        if (SecondaryMaterialColor)
        {
            var mats = Render.materials;
            if (mats.Length > 0 && mats[0] != null) mats[0].color = SecondaryOptionalColor;
        }
    }

    void Update()
    {
        // The snapshot exists only if Start ran in flashlight mode, so in any other case this does
        // nothing.
        if (!CheckTheOriginal || !Render || OriginalMaterials == null) return;

        var cur = Render.sharedMaterials;
        bool changed = false;
        for (int i = 0; i < cur.Length; i++)
        {
            // Slots past the end of the snapshot, or empty on either side, are left alone.
            if (cur[i] == null || i >= OriginalMaterials.Length || OriginalMaterials[i] == null) continue;
            // Uses the recorded texture when there is one; otherwise it reads the original asset's
            // current texture.
            Texture orig = i < OriginalTextures.Length ? OriginalTextures[i] : OriginalMaterials[i].mainTexture;
            if (cur[i].mainTexture != orig) { cur[i].mainTexture = orig; changed = true; }
        }
        // Reassigns the array only when at least one texture was restored.
        if (changed) Render.sharedMaterials = cur;
    }
}
