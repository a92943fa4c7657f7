// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener: plays clips by time, no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sound asset: its name and length in seconds (set by the scene setup).</summary>
    public class AudioClip : Object
    {
        public float length { get; set; }
        /// <summary>Nothing to load here; always succeeds.</summary>
        public bool LoadAudioData() => true;
    }

    /// <summary>Holder of the master volume.</summary>
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays its clip and one-shots by Time.time: each sounds until its length has passed at the pitch.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>One sounding clip: the main clip or a one-shot.</summary>
        sealed class Voice { public AudioClip clip; public float played; public bool main; }

        List<Voice> voices = new List<Voice>();
        AudioClip mainClip;
        bool paused;
        float stamp, volumeValue = 1f, pitchValue = 1f, blend;

        public bool loop;
        public bool mute;
        public float minDistance = 1f, maxDistance = 500f;

        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
        public float pitch { get => pitchValue; set { Sync(); pitchValue = Mathf.Clamp(value, -3f, 3f); } }
        public float spatialBlend { get => blend; set => blend = Mathf.Clamp01(value); }

        /// <summary>The main clip; changing it stops the main clip's playback.</summary>
        public AudioClip clip
        {
            get => mainClip;
            set
            {
                Sync();
                if (value == mainClip) return;
                voices.RemoveAll(v => v.main);
                mainClip = value;
            }
        }

        /// <summary>Brings the voices up to Time.time: they advance at |pitch| unless paused; ended ones drop out.</summary>
        void Sync()
        {
            float now = Time.time;
            float elapsed = Math.Max(0f, now - stamp);
            stamp = now;
            if (paused || elapsed <= 0f || voices.Count == 0) return;
            float step = elapsed * Math.Abs(pitchValue);
            if (step <= 0f) return;
            foreach (var v in voices)
            {
                v.played += step;
                float len = v.clip != null ? v.clip.length : 0f;
                if (v.main && loop && len > 0f) v.played %= len;
            }
            voices.RemoveAll(v => !(v.main && loop) && v.played >= (v.clip != null ? v.clip.length : 0f));
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        /// <summary>Resumes a paused source, otherwise plays the clip from the start.</summary>
        public void Play()
        {
            Sync();
            if (!CanPlay()) return;
            if (paused && voices.Exists(v => v.main)) { paused = false; return; }
            paused = false;
            voices.RemoveAll(v => v.main);
            if (mainClip != null) voices.Add(new Voice { clip = mainClip, main = true });
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Sync();
            if (clip == null || !CanPlay()) return;
            voices.Add(new Voice { clip = clip });
        }

        /// <summary>Stops the clip and every one-shot.</summary>
        public void Stop()
        {
            Sync();
            voices.Clear();
            paused = false;
        }

        public void Pause() { Sync(); paused = true; }
        public void UnPause() { Sync(); paused = false; }

        /// <summary>True while the clip or a one-shot sounds; false while paused.</summary>
        public bool isPlaying
        {
            get { Sync(); return !paused && voices.Count > 0; }
        }

        // A source that is disabled, or whose object goes inactive, stops sounding.
        internal override void OnActiveChanged()
        {
            Sync();
            if (!isActiveAndEnabled) { voices.Clear(); paused = false; }
        }

        protected internal override void OnCloned(Component source)
        {
            voices = new List<Voice>();
            paused = false;
            stamp = Time.time;
        }

        /// <summary>Plays the clip at a point on a new "One shot audio" object that is destroyed once the clip has played.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.Play();
            // The sources here run on scaled time, the same clock as the delayed Destroy.
            Destroy(go, clip.length);
        }
    }
}
