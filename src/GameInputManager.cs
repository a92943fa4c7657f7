/*
 * Holds a TouchedScreen flag and publishes the first instance to run Awake as Instance.
 */
using UnityEngine;

public class GameInputManager : MonoBehaviour
{
    public bool TouchedScreen;

    public static GameInputManager Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start() { }
    void Update() { }
    void OnApplicationQuit() { }
}
