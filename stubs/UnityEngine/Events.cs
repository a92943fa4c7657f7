// Stand-in for UnityEngine.Events: UnityEvent / UnityEvent<T> keep a listener list and call it on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listener list shared by the event kinds; Invoke runs over a snapshot, in order.</summary>
    public abstract class UnityEventBase
    {
        internal List<System.Delegate> listeners = new List<System.Delegate>();

        /// <summary>A new event of the same kind holding the same listeners (as a clone keeps its persistent calls).</summary>
        internal UnityEventBase CopyListeners()
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<System.Delegate>(listeners);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
        public void Invoke()
        {
            foreach (System.Delegate d in listeners.ToArray()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { if (call != null) listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (System.Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
