// Stand-in for UnityEngine.UI.Toggle: isOn with onValueChanged on a change, SetIsOnWithoutNotify without it.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        /// <summary>Setting a different value invokes onValueChanged with it (as a click does).</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (onValueChanged != null) onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value) { m_IsOn = value; }

        /// <summary>A clone gets its own event holding the original's listeners.</summary>
        protected internal override void OnCloned(Component source)
        {
            base.OnCloned(source);
            if (onValueChanged != null) onValueChanged = (ToggleEvent)onValueChanged.CopyListeners();
        }
    }
}
