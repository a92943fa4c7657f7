// Stand-in for UnityEngine's rendering holders (Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Material,
// Shader, Texture, Texture2D, Sprite, Mesh, RenderSettings, QualitySettings, LightmapSettings, ReflectionProbe,
// DynamicGI) and UnityEngine.Rendering's enums and SphericalHarmonicsL2: plain holders of the values set on them, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width { get; }
        public int height { get; }
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class Mesh : Object { }

    /// <summary>Shader.Find gives the same Shader object for the same name (there is no shader list: any name is found).</summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!found.TryGetValue(name, out var s) || s == null) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    /// <summary>
    /// Holds named properties (floats, colours, textures), keywords, tags, shader and render queue. color is "_Color"
    /// (white on a new material), mainTexture is "_MainTex". HasProperty is true for a name that holds a value.
    /// Ints are kept as floats, as the engine does. A copy (new Material(m) or Instantiate) has its own properties.
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        HashSet<string> keywords = new HashSet<string>();
        Dictionary<string, string> tags = new Dictionary<string, string>();
        Material owner; // not this after a MemberwiseClone: the clone copies its tables before its first write

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Material(Shader shader) { owner = this; this.shader = shader; props["_Color"] = Color.white; }
        public Material(Material source)
        {
            owner = this;
            shader = source.shader; renderQueue = source.renderQueue; mainTextureScale = source.mainTextureScale; name = source.name;
            props = new Dictionary<string, object>(source.props);
            keywords = new HashSet<string>(source.keywords);
            tags = new Dictionary<string, string>(source.tags);
        }

        void Own()
        {
            if (ReferenceEquals(owner, this)) return;
            props = new Dictionary<string, object>(props); keywords = new HashSet<string>(keywords);
            tags = new Dictionary<string, string>(tags); owner = this;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public bool HasProperty(string name) => props.ContainsKey(name);
        public void SetFloat(string name, float value) { Own(); props[name] = value; }
        public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInt(string name, int value) => SetFloat(name, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetColor(string name, Color value) { Own(); props[name] = value; }
        public Color GetColor(string name) => props.TryGetValue(name, out var v) && v is Color c ? c : Color.clear;
        public void SetTexture(string name, Texture value) { Own(); props[name] = value; }
        public Texture GetTexture(string name) => props.TryGetValue(name, out var v) ? v as Texture : null;
        public void EnableKeyword(string keyword) { Own(); keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { Own(); keywords.Remove(keyword); }
        public void SetOverrideTag(string tag, string value) { Own(); tags[tag] = value; }
        public string GetTag(string tag, bool searchFallbacks) => tags.TryGetValue(tag, out var v) ? v : "";
    }

    /// <summary>
    /// A renderer starts with one material slot holding its own new material (as a primitive's renderer has one).
    /// material/materials give this renderer its own copies of the shared materials, made on first access and
    /// kept in the slots (as sharedMaterial(s) then), like the engine. bounds is the world box of a unit cube
    /// around the transform (its position, rotation and scale): there are no mesh vertices here.
    /// </summary>
    public class Renderer : Component
    {
        Material[] slots = { new Material((Shader)null) { name = "Default-Material" } };
        HashSet<Material> own = new HashSet<Material>(ReferenceEqualityComparer.Instance);

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        protected internal override void OnCloned(Component source)
        {
            slots = (Material[])slots.Clone();
            own = new HashSet<Material>(ReferenceEqualityComparer.Instance);
        }

        Material Instance(int i)
        {
            var m = slots[i];
            if (m is null || own.Contains(m)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            own.Add(copy);
            return slots[i] = copy;
        }

        public Material sharedMaterial
        {
            get => slots.Length > 0 ? slots[0] : null;
            set { if (slots.Length == 0) slots = new Material[1]; slots[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get => (Material[])slots.Clone();
            set => slots = value == null ? new Material[0] : (Material[])value.Clone();
        }
        public Material material
        {
            get => slots.Length > 0 ? Instance(0) : null;
            set => sharedMaterial = value;
        }
        public Material[] materials
        {
            get { for (int i = 0; i < slots.Length; i++) Instance(i); return (Material[])slots.Clone(); }
            set => sharedMaterials = value;
        }

        public Bounds bounds
        {
            get
            {
                var t = transform;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var p = t.TransformPoint(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f));
                    min = Vector3.Min(min, p); max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    /// <summary>Holds the mesh set on it (no per-filter copy is made).</summary>
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class ReflectionProbe : Behaviour { }

    public class LightmapData { }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        internal static void ResetState() => lightmaps = new LightmapData[0];
    }

    /// <summary>Nothing is lit here: updating the environment lighting has no effect.</summary>
    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogEndDistance { get; set; }
        public static Material skybox { get; set; }
        public static AmbientMode ambientMode { get; set; }
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; }
        public static SphericalHarmonicsL2 ambientProbe { get; set; }

        static RenderSettings() => ResetState();
        internal static void ResetState()
        {
            fog = false; fogColor = Color.gray; fogEndDistance = 300f; skybox = null; ambientMode = AmbientMode.Skybox;
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); ambientIntensity = 1f; ambientProbe = new SphericalHarmonicsL2();
        }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static int vSyncCount { get; set; } = 1;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
        internal static void ResetState() { level = 3; vSyncCount = 1; }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
    public enum RenderQueue { Geometry = 2000, AlphaTest = 2450, Transparent = 3000 }
    public enum ShadowCastingMode { Off = 0, On = 1 }
    public enum AmbientMode { Skybox = 0, Flat = 3 }

    /// <summary>Holds the ambient colour added to it (the flat term a probe would light with).</summary>
    public struct SphericalHarmonicsL2
    {
        Color ambient;
        public void AddAmbientLight(Color color) => ambient += color;
        internal Color AmbientColor => ambient;
    }
}
