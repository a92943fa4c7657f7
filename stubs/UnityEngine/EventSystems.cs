// Stand-in for UnityEngine.EventSystems: the pointer hover interfaces; the caller (test/example) plays the event system.
namespace UnityEngine.EventSystems
{
    /// <summary>Data passed with a pointer event; holds nothing src reads.</summary>
    public class PointerEventData { }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
