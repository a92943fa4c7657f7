// Stand-in for UnityEngine's Canvas: the UI root; src only switches it on and off (Behaviour.enabled), nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
