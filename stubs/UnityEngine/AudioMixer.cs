// Stand-in for the UnityEngine.Audio namespace: src imports it but calls none of its types (no mixer here).
namespace UnityEngine.Audio
{
    internal static class AudioNamespacePlaceholder { }
}
