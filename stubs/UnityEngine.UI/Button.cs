// Stand-in for UnityEngine.UI.Button: interactable and an onClick event the caller invokes for a click.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        protected internal override void OnCloned(Component source)
        {
            base.OnCloned(source);
            if (onClick != null) onClick = (ButtonClickedEvent)onClick.CopyListeners();
        }
    }
}
