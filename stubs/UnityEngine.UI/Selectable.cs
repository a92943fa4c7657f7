// Stand-in for UnityEngine.UI.Selectable: the interactable flag shared by buttons, toggles, sliders and TMP fields.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>Makes this the selected control; the base control keeps no focus state.</summary>
        public virtual void Select() { }
    }
}
