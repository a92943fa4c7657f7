// Stand-in for the Game Jolt API client: an in-memory sign-in service (user, trophies, data store); nobody is signed in until SignInForTest.
using System;
using System.Collections.Generic;
using GameJolt.API.Objects;
using UnityEngine;

namespace GameJolt.API.Objects
{
    public class User
    {
        public string Name { get; private set; }
        public User(string name) { Name = name; }
    }

    public class Trophy
    {
        public int ID { get; private set; }
        public bool Unlocked { get; private set; }
        public Trophy(int id, bool unlocked) { ID = id; Unlocked = unlocked; }
    }
}

namespace GameJolt.API
{
    /// <summary>
    /// The service object. It lives on a GameObject kept across scene loads; the server's state
    /// (per-user trophies and data, global data) is held on it, so a clean scene is a fresh service.
    /// </summary>
    public class GameJoltAPI : MonoBehaviour
    {
        static GameJoltAPI instance;

        internal readonly Dictionary<string, SortedSet<int>> trophies = new Dictionary<string, SortedSet<int>>();
        internal readonly Dictionary<string, string> globalData = new Dictionary<string, string>();
        internal readonly Dictionary<string, Dictionary<string, string>> userData = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>The live service in the scene, or null when there is none.</summary>
        public static GameJoltAPI Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<GameJoltAPI>();
                return instance;
            }
        }

        /// <summary>The signed-in user, or null.</summary>
        public User CurrentUser { get; private set; }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Test/example hook standing in for the user entering name and token in the sign-in
        /// window: creates the service object if the scene has none, signs the user in and closes
        /// the window. Returns the service.
        /// </summary>
        public static GameJoltAPI SignInForTest(string name)
        {
            GameJoltAPI api = Instance;
            if (api == null)
            {
                GameObject go = new GameObject("GameJoltAPI");
                api = go.AddComponent<GameJoltAPI>();
                DontDestroyOnLoad(go);
                instance = api;
            }
            api.CurrentUser = new User(name);
            GameJolt.UI.GameJoltUI ui = GameJolt.UI.GameJoltUI.Instance;
            if (ui != null) ui.SignInShown = false;
            return api;
        }

        /// <summary>Test/example hook: the user signs out; the server keeps their trophies and data.</summary>
        public static void SignOutForTest()
        {
            GameJoltAPI api = Instance;
            if (api != null) api.CurrentUser = null;
        }

        /// <summary>The signed-in service, or null when no service or no user.</summary>
        internal static GameJoltAPI SignedIn()
        {
            GameJoltAPI api = Instance;
            return api != null && api.CurrentUser != null ? api : null;
        }
    }

    /// <summary>Trophy calls answer at once through the callback: null/false when nobody is signed in.</summary>
    public static class Trophies
    {
        public static void Unlock(int id, Action<bool> callback = null)
        {
            GameJoltAPI api = GameJoltAPI.SignedIn();
            if (api != null)
            {
                SortedSet<int> set;
                if (!api.trophies.TryGetValue(api.CurrentUser.Name, out set)) api.trophies[api.CurrentUser.Name] = set = new SortedSet<int>();
                set.Add(id);
            }
            if (callback != null) callback(api != null);
        }

        /// <summary>The signed-in user's trophies (all unlocked), by ID.</summary>
        public static void Get(Action<Trophy[]> callback)
        {
            GameJoltAPI api = GameJoltAPI.SignedIn();
            Trophy[] result = null;
            if (api != null)
            {
                List<Trophy> list = new List<Trophy>();
                SortedSet<int> set;
                if (api.trophies.TryGetValue(api.CurrentUser.Name, out set))
                    foreach (int id in set) list.Add(new Trophy(id, true));
                result = list.ToArray();
            }
            if (callback != null) callback(result);
        }
    }

    /// <summary>
    /// Cloud key/value store: global keys are shared, the others belong to the signed-in user.
    /// Get answers null for a missing key or a failed request; Set answers success.
    /// </summary>
    public static class DataStore
    {
        static Dictionary<string, string> Store(bool global, bool create)
        {
            GameJoltAPI api = global ? GameJoltAPI.Instance : GameJoltAPI.SignedIn();
            if (api == null) return null;
            if (global) return api.globalData;
            Dictionary<string, string> data;
            if (!api.userData.TryGetValue(api.CurrentUser.Name, out data) && create)
                api.userData[api.CurrentUser.Name] = data = new Dictionary<string, string>();
            return data ?? new Dictionary<string, string>();
        }

        public static void Get(string key, bool global, Action<string> callback)
        {
            Dictionary<string, string> data = Store(global, false);
            string value = null;
            if (data != null) data.TryGetValue(key, out value);
            if (callback != null) callback(value);
        }

        public static void Set(string key, string value, bool global, Action<bool> callback)
        {
            Dictionary<string, string> data = Store(global, true);
            if (data != null) data[key] = value;
            if (callback != null) callback(data != null);
        }
    }
}
