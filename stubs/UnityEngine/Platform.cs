// Stand-in for UnityEngine's Application, Screen and Cursor: plain holders; Quit only records that it was asked.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Where the game looks for its optional files; the engine's part may point it elsewhere.</summary>
        public static string streamingAssetsPath { get; set; } = DefaultStreamingAssets;
        /// <summary>True once Quit has been called (nothing quits here).</summary>
        public static bool QuitCalled { get; private set; }
        public static void Quit() => QuitCalled = true;

        static string DefaultStreamingAssets => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>Puts back Application, Screen, Cursor and the render settings' start values (a clean start).</summary>
        internal static void ResetState()
        {
            streamingAssetsPath = DefaultStreamingAssets; QuitCalled = false;
            Screen.width = 1920; Screen.height = 1080;
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            RenderSettings.ResetState(); QualitySettings.ResetState(); LightmapSettings.ResetState();
        }
    }

    /// <summary>The screen's size in pixels, 1920 x 1080 unless set otherwise.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
    }
}
