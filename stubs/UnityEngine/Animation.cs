// Stand-in for UnityEngine's legacy Animation, AnimationClip, AnimationState and WrapMode: clips play by time, no poses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>How a clip ends: Loop and ClampForever keep playing, the others stop after one pass.</summary>
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>A clip asset: its name, length in seconds and wrap mode (set by the scene setup).</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>The playback of one clip on an Animation: time advances by speed while the component runs.</summary>
    public class AnimationState
    {
        internal readonly string stateName;
        internal readonly AnimationClip clip;
        internal Animation owner;
        internal bool playing;
        internal float time;
        float speedValue = 1f;

        internal AnimationState(Animation owner, AnimationClip clip, string name) { this.owner = owner; this.clip = clip; stateName = name; }
        internal AnimationState CopyFor(Animation newOwner) => new AnimationState(newOwner, clip, stateName) { speedValue = speedValue };

        public float speed
        {
            get => speedValue;
            set { owner?.Sync(); speedValue = value; }
        }
        public float length => clip != null ? clip.length : 0f;

        bool Loops => clip != null && (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong || clip.wrapMode == WrapMode.ClampForever);

        internal void Start()
        {
            if (playing) return;
            playing = true;
            time = speedValue < 0f ? length : 0f;
        }
        internal void Stop() { playing = false; time = 0f; }

        /// <summary>Advances by elapsed seconds; a clip that does not loop stops (and rewinds) after one pass.</summary>
        internal void Advance(float elapsed)
        {
            if (!playing || elapsed <= 0f || speedValue == 0f) return;
            time += elapsed * speedValue;
            if (Loops) return;
            if ((speedValue > 0f && time >= length) || (speedValue < 0f && time <= 0f)) Stop();
        }
    }

    /// <summary>Legacy animation player: keeps a state per clip name, plays one at a time.</summary>
    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;
        float stamp;
        bool clockOn;

        /// <summary>The default clip, played by Play(); setting it also adds its state.</summary>
        public AnimationClip clip
        {
            get => defaultClip;
            set { defaultClip = value; if (value != null && Find(value.name) == null) AddClip(value, value.name); }
        }

        /// <summary>Brings every state up to Time.time. Time counts only while the component was enabled on an active object.</summary>
        internal void Sync()
        {
            float now = Time.time;
            float elapsed = Math.Max(0f, now - stamp);
            stamp = now;
            if (clockOn) foreach (var s in states) s.Advance(elapsed);
            clockOn = isActiveAndEnabled;
        }

        // Disabling the component (or its object) freezes the clips where they are.
        internal override void OnActiveChanged() => Sync();

        protected internal override void OnCloned(Component source)
        {
            var copies = new List<AnimationState>();
            foreach (var s in states) copies.Add(s.CopyFor(this));
            states = copies;
            stamp = Time.time;
            clockOn = false;
        }

        AnimationState Find(string name)
        {
            foreach (var s in states) if (s.stateName == name) return s;
            return null;
        }

        public AnimationState this[string name] { get { Sync(); return Find(name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) { Debug.LogError("AddClip: the clip is null."); return; }
            Sync();
            var old = Find(newName);
            if (old != null) states.Remove(old);
            states.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(string clipName)
        {
            Sync();
            states.RemoveAll(s => s.stateName == clipName);
        }

        public AnimationClip GetClip(string name) => Find(name)?.clip;

        /// <summary>Plays the default clip.</summary>
        public bool Play()
        {
            if (defaultClip == null) return false;
            return Play(defaultClip.name);
        }

        /// <summary>Stops the other clips and plays this one (from the start unless it is already playing).</summary>
        public bool Play(string animation)
        {
            Sync();
            var state = Find(animation);
            if (state == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (var s in states) if (s != state) s.Stop();
            state.Start();
            return true;
        }

        /// <summary>Fades to this clip; without poses to blend, the others stop at once.</summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

        /// <summary>Stops and rewinds every clip.</summary>
        public void Stop()
        {
            Sync();
            foreach (var s in states) s.Stop();
        }

        public bool IsPlaying(string name)
        {
            Sync();
            var s = Find(name);
            return s != null && s.playing;
        }

        public bool isPlaying
        {
            get
            {
                Sync();
                foreach (var s in states) if (s.playing) return true;
                return false;
            }
        }
    }
}
