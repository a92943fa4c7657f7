// Stand-in for Unity's Post Processing Stack v2: profiles hold effect settings whose parameters hold values; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;

        public ParameterOverride() { }
        public ParameterOverride(T value) { this.value = value; }
    }

    public sealed class FloatParameter : ParameterOverride<float> { public FloatParameter() { } public FloatParameter(float v) : base(v) { } }
    public sealed class BoolParameter : ParameterOverride<bool> { public BoolParameter() { } public BoolParameter(bool v) : base(v) { } }
    public sealed class ColorParameter : ParameterOverride<Color> { public ColorParameter() { } public ColorParameter(Color v) : base(v) { } }
    public sealed class Vector2Parameter : ParameterOverride<Vector2> { public Vector2Parameter() { } public Vector2Parameter(Vector2 v) : base(v) { } }

    /// <summary>One effect in a profile; enabled is its on/off parameter.</summary>
    public abstract class PostProcessEffectSettings : Object
    {
        public BoolParameter enabled = new BoolParameter(true);
    }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter postExposure = new FloatParameter(0f);
        public FloatParameter hueShift = new FloatParameter(0f);
        public FloatParameter saturation = new FloatParameter(0f);
        public FloatParameter contrast = new FloatParameter(0f);
        public ColorParameter colorFilter = new ColorParameter(Color.white);
    }

    public sealed class Vignette : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter(0f);
        public Vector2Parameter center = new Vector2Parameter(new Vector2(0.5f, 0.5f));
    }

    public sealed class Grain : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(0f); }
    public sealed class ChromaticAberration : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(0f); }
    public sealed class DepthOfField : PostProcessEffectSettings { public FloatParameter focalLength = new FloatParameter(50f); }
    public sealed class AmbientOcclusion : PostProcessEffectSettings { }
    public sealed class MotionBlur : PostProcessEffectSettings { }
    public sealed class Bloom : PostProcessEffectSettings { }

    /// <summary>A list of effect settings; TryGetSettings finds one by type.</summary>
    public sealed class PostProcessProfile : Object
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>Adds a new effect of type T to the profile (as the profile asset would hold it) and returns it.</summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            T effect = new T();
            settings.Add(effect);
            return effect;
        }

        /// <summary>True with the first effect of type T; false with null when the profile lacks it.</summary>
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings s in settings)
            {
                if (s is T found) { outSetting = found; return true; }
            }
            outSetting = null;
            return false;
        }
    }
}
