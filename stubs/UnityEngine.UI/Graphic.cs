// Stand-in for UnityEngine.UI's Graphic and UnityEngine's CanvasRenderer: colour and a time-based alpha cross-fade, nothing drawn.
namespace UnityEngine
{
    /// <summary>The alpha a Graphic's CrossFadeAlpha moves, read back by GetAlpha from Time.time (or unscaledTime).</summary>
    public class CanvasRenderer
    {
        float from = 1f, to = 1f, start, duration;
        bool unscaled;

        public float GetAlpha()
        {
            if (duration <= 0f) return to;
            float now = unscaled ? Time.unscaledTime : Time.time;
            float t = (now - start) / duration;
            if (t <= 0f) return from;
            if (t >= 1f) return to;
            return from + (to - from) * t;
        }

        internal void StartFade(float alpha, float seconds, bool ignoreTimeScale)
        {
            from = GetAlpha();
            to = alpha;
            duration = seconds;
            unscaled = ignoreTimeScale;
            start = ignoreTimeScale ? Time.unscaledTime : Time.time;
        }

        internal CanvasRenderer Copy() { return (CanvasRenderer)MemberwiseClone(); }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;
        CanvasRenderer m_CanvasRenderer;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public CanvasRenderer canvasRenderer
        {
            get { if (m_CanvasRenderer == null) m_CanvasRenderer = new CanvasRenderer(); return m_CanvasRenderer; }
        }

        /// <summary>Fades the renderer alpha (not color) from its current value to alpha over duration seconds.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.StartFade(alpha, duration, ignoreTimeScale);
        }

        protected internal override void OnCloned(Component source)
        {
            base.OnCloned(source);
            if (m_CanvasRenderer != null) m_CanvasRenderer = m_CanvasRenderer.Copy();
        }
    }
}
