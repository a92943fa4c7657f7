// Stand-in for UnityEngine.Video's VideoPlayer and VideoClip: holds the clip and a playing flag, shows nothing.
namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        bool playing;

        /// <summary>True after Play while the player is enabled on an active object.</summary>
        public bool isPlaying { get { return playing && isActiveAndEnabled; } }

        public void Play() { playing = true; }
    }
}
