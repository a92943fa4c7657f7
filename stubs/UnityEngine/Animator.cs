// Stand-in for UnityEngine's Animator: remembers the state played, its speed, triggers and look-at values; no controller runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps what is set on it: the state last played or crossfaded to, speed, triggers, look-at weight and position.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;

        string state = "";
        Dictionary<string, bool> triggers = new Dictionary<string, bool>();
        float lookAtWeight;
        Vector3 lookAtPosition;

        public void Play(string stateName) { state = stateName ?? ""; }
        /// <summary>Without poses to blend, the new state is current at once.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { state = stateName ?? ""; }

        public void SetTrigger(string name) { triggers[name] = true; }
        public void ResetTrigger(string name) { triggers[name] = false; }

        public void SetLookAtWeight(float weight) { lookAtWeight = Mathf.Clamp01(weight); }
        public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }

        protected internal override void OnCloned(Component source)
        {
            triggers = new Dictionary<string, bool>(triggers);
        }
    }
}
