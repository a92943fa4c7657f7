// Stand-in for UnityEngine.UI.Image: holds sprite, color and fillAmount (clamped to 0..1).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }
}
