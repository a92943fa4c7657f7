using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The engine's part for a test: a clean scene and fresh prefs, objects made as a scene would
    /// hold them, and frames run through the stand-in's loop.
    /// </summary>
    public abstract class World : IDisposable
    {
        protected World()
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            Paused.IsPaused = false;
        }

        public virtual void Dispose() => Engine.Reset();

        /// <summary>A new active GameObject at a position, with an optional tag and parent.</summary>
        protected static GameObject Obj(string name, Vector3 position = default, string tag = null, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = position;
            if (tag != null) go.tag = tag;
            return go;
        }

        /// <summary>A new GameObject holding one component of T.</summary>
        protected static T Make<T>(string name, Vector3 position = default, string tag = null, Transform parent = null) where T : Component =>
            Obj(name, position, tag, parent).AddComponent<T>();

        protected static void Frames(int count = 1) { for (int i = 0; i < count; i++) Engine.Step(); }
        protected static void Seconds(float seconds) => Engine.Run(seconds);

        /// <summary>No game code threw inside a message or coroutine.</summary>
        protected static void NoErrors() => Assert.Empty(Engine.Errors);
    }
}
