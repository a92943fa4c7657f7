// Stand-in for UnityEngine's MonoBehaviour: coroutines and Invoke timers, run by the Engine frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly MonoBehaviour owner;
        internal object current;
        internal float yieldTime;
        internal int yieldFrame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<InvokeTimer> invokes = new List<InvokeTimer>();
        internal sealed class InvokeTimer { public string name; public float time, rate; }

        internal void ResetRuntime() { coroutines = new List<Coroutine>(); invokes = new List<InvokeTimer>(); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(Engine.CallMessage(this, methodName, null, out object r, false) ? r as IEnumerator : null);
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines) if (c.stack.Count > 0 && c.stack.ToArray()[c.stack.Count - 1] == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

        public void Invoke(string methodName, float time) => invokes.Add(new InvokeTimer { name = methodName, time = Time.time + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add(new InvokeTimer { name = methodName, time = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.name == methodName);
        public bool IsInvoking(string methodName) => invokes.Exists(i => i.name == methodName);
        public bool IsInvoking() => invokes.Count > 0;

        public static void print(object message) => Debug.Log(message);
    }
}
