// Stand-in for the Game Jolt UI prefab: ShowSignIn opens the (invisible) sign-in window until a user signs in.
using UnityEngine;

namespace GameJolt.UI
{
    public class GameJoltUI : MonoBehaviour
    {
        static GameJoltUI instance;

        /// <summary>The UI object in the scene, or null when there is none.</summary>
        public static GameJoltUI Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<GameJoltUI>();
                return instance;
            }
        }

        /// <summary>True while the sign-in window is open (set by ShowSignIn, cleared by GameJoltAPI.SignInForTest).</summary>
        public bool SignInShown { get; internal set; }

        public void ShowSignIn() { SignInShown = true; }
    }
}
