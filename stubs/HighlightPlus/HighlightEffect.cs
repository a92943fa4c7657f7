// Stand-in for HighlightPlus' HighlightEffect: holds the outline and glow strengths, draws nothing.
using UnityEngine;

namespace HighlightPlus
{
    public class HighlightEffect : MonoBehaviour
    {
        public float outline = 1f;
        public float glow = 1f;
    }
}
