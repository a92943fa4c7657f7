// The start: does the engine's part of loading the Menu scene (creating its objects and wiring the
// fields the scene file would set), runs frames through the stand-in's frame loop, changes an
// option, clicks Play, and reports when "Scene" is loaded.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the Menu and Scene objects by hand and drives them one frame at a time with Engine.Step.
/// The static fields below carry the game-scene objects from BuildGameScene to PlayDayOne.
/// </summary>
static class Program
{
    /// <summary>
    /// These four fields are set only by BuildGameScene, so they stay null until the game scene is
    /// built.
    /// </summary>
    static Days days;
    static PlayerStatus status;
    static PickRay ray;
    static GameObject granny;

    /// <summary>
    /// Each call makes its own GameObject. SetParent with false keeps the new object's local
    /// position, and a null parent leaves it at the root.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static void Main()
    {
        Console.WriteLine("Loading scene \"" + SceneManager.GetActiveScene().name + "\"");
        var canvas = new GameObject("Canvas").transform;
        var menu = Make<MainMenu>("MainMenu");
        menu.NM = Make<Toggle>("Option_NM", canvas);
        menu.Dark = Make<Toggle>("Option_Dark", canvas);
        menu.Granny = Make<Toggle>("Option_Granny", canvas);
        menu.ExtraLocks = Make<Toggle>("Option_ExtraLocks", canvas);
        menu.Extras = Make<Toggle>("Option_Extras", canvas);
        menu.Music = Make<Toggle>("Option_Music", canvas);
        menu.Difficulty = Make<Slider>("Slider_Difficulty", canvas);
        menu.Difficulty.wholeNumbers = true;
        menu.VersionControl = Make<Slider>("Slider_Version", canvas);
        menu.VersionControl.wholeNumbers = true; menu.VersionControl.maxValue = 8;
        menu.Volume = Make<Slider>("Slider_Volume", canvas);
        menu.Diff_Text = Make<TMP_Text>("Diff_Text", canvas);
        menu.Ver_Text = Make<TMP_Text>("Ver_Text", canvas);
        menu.CoinAmount = Make<TMP_Text>("CoinAmount", canvas);
        menu.MS = Make<Menu_Seed>("SeedMenu");
        menu.MS.SeedInput = Make<TMP_InputField>("SeedInput", canvas);

        // Runs frames before the menu is read, so whatever MainMenu writes on its first frames
        // appears in the texts and prefs printed next.
        Engine.Run(0.5f);
        Console.WriteLine("Menu shown: " + menu.Diff_Text.text + ", " + menu.Ver_Text.text + ", coins " + menu.CoinAmount.text);
        Console.WriteLine("First-launch prefs: Diff=" + PlayerPrefs.GetInt("Diff") + " Granny=" + PlayerPrefs.GetInt("Granny") + " CURVERSION=" + PlayerPrefs.GetInt("CURVERSION"));

        Console.WriteLine("Player sets Difficulty to Extreme (3)");
        // The value is set directly, as dragging the slider would set it. The single Engine.Step
        // that follows lets the menu's per-frame code react before the toggles are read.
        menu.Difficulty.value = 3;
        Engine.Step();
        Console.WriteLine("Menu shows: " + menu.Diff_Text.text + "; Granny, ExtraLocks and Dark locked on: " + menu.Granny.isOn + ", " + menu.ExtraLocks.isOn + ", " + menu.Dark.isOn);

        // The handler is added before Play is clicked, so the load that the click starts gets
        // printed.
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: \"" + scene.name + "\"");
        Console.WriteLine("Player clicks Play");
        menu.OnClickPlay();
        menu.PlayLoad();
        float waited = 0;
        // Steps until the active scene is no longer "Menu", capped at 10 s of frame time. With a
        // FrameTime of 1/60, the cap is 600 steps.
        while (SceneManager.GetActiveScene().name == "Menu" && waited < 10) { Engine.Step(); waited += Engine.FrameTime; }
        Console.WriteLine("Active scene after " + waited.ToString("F2") + " s: \"" + SceneManager.GetActiveScene().name + "\"");
        Console.WriteLine("Saved options: Diff=" + PlayerPrefs.GetInt("Diff") + " Granny=" + PlayerPrefs.GetInt("Granny") + " EL=" + PlayerPrefs.GetInt("EL") + " Dark=" + PlayerPrefs.GetInt("Dark") + " Textures=" + PlayerPrefs.GetInt("Textures") + " CURVERSION=" + PlayerPrefs.GetInt("CURVERSION") + " Volume=" + PlayerPrefs.GetFloat("Volume"));
    
        // The day is played only when the load reached "Scene"; otherwise Main ends after printing
        // the saved options.
        if (SceneManager.GetActiveScene().name == "Scene") PlayDayOne();
    }

    /// <summary>The engine's part for "Scene": the game's core objects with the fields the scene wires.</summary>
    static void BuildGameScene()
    {
        // The "Player" tag is what the trigger scripts and Slendrina's linecast check with
        // CompareTag.
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>();
        var eye = new GameObject("PlayerCamera") { tag = "MainCamera" };
        eye.transform.SetParent(player.transform, false);
        eye.transform.localPosition = new Vector3(0, 0.6f, 0);
        eye.AddComponent<Camera>();
        status = player.AddComponent<PlayerStatus>();
        status.Player = player;
        ray = eye.AddComponent<PickRay>();
        ray.Player = player;
        ray.PlayerStatus = status;
        ray.RaycastDis = 3f;
        // ~0 has every bit set, so the ray tests every layer.
        ray.LayersIncluded = ~0;
        ray.T_HighlightItem = Make<TMP_Text>("T_HighlightItem").gameObject;
        // The highlight starts hidden; PlayDayOne reports "looking at" only while it is active.
        ray.T_HighlightItem.gameObject.SetActive(false);
        status.PickRay = ray;
        // The player starts inactive. PlayDayOne reports the first frame it becomes active as
        // getting out of bed.
        player.SetActive(false);

        var crossbow = new GameObject("Crossbow");
        crossbow.transform.position = new Vector3(0, 1.6f, 2f);
        // The eye sits at 1 + 0.6 = 1.6, so from the player's start the crossbow is 2 units
        // straight ahead. That is within RaycastDis 3.
        crossbow.AddComponent<BoxCollider>();

        granny = new GameObject("Granny");
        granny.transform.position = new Vector3(8, 0, 8);
        var agent = granny.AddComponent<UnityEngine.AI.NavMeshAgent>();
        var ai = granny.AddComponent<AI_Granny>();
        ai.Agent = agent;
        ai.Player = player.transform;
        ai.PlayerStatus = status;
        ai.Waypoints = new System.Collections.Generic.List<Transform>();
        // Together with Granny's own spot at (8, 0, 8), these three points are the corners of a
        // 16-unit square.
        foreach (var p in new[] { new Vector3(8, 0, -8), new Vector3(-8, 0, -8), new Vector3(-8, 0, 8) })
        {
            // Count is 0, 1 and 2 on the three passes, so the waypoints are named Nav2, Nav3 and
            // Nav4.
            var w = new GameObject("Nav" + (ai.Waypoints.Count + 2));
            w.transform.position = p;
            ai.Waypoints.Add(w.transform);
        }
        ai.TimerMaxNewNav = 1f;
        var ec = Make<EnemyController>("EnemyController");
        ec.Granny = granny;
        // All four spawn positions are Granny's own transform, so a spawn leaves her where she
        // stands.
        ec.Pos1Granny = ec.Pos2Granny = ec.Pos3Granny = ec.Pos4Granny = granny.transform;

        days = Make<Days>("Days");
        days.Player = player;
        days.EC = ec;
        days.Text_Day1 = Make<Image>("Text_Day1");
        // The day text is hidden so PlayDayOne can catch the frame on which Days shows it.
        days.Text_Day1.gameObject.SetActive(false);
        status.Days = days;
    }

    static void PlayDayOne()
    {
        BuildGameScene();
        Console.WriteLine("Scene \"Scene\" built: Days, PlayerStatus and the player, EnemyController, Granny (AI_Granny, NavMeshAgent), PickRay");
        bool dayText = false, playerUp = false;
        // t adds one FrameTime per step, apart from Time.time, and stops after 25 s.
        for (float t = 0; t < 25f; t += Engine.FrameTime)
        {
            Engine.Step();
            // The dayText and playerUp flags make each of these two events print only once.
            if (!dayText && days.Text_Day1.gameObject.activeSelf)
            {
                dayText = true;
                Console.WriteLine($"{Time.time,6:F1} s: day {days.CurrentDay} begins, its text is shown");
            }
            if (!playerUp && status.Player.activeSelf)
            {
                playerUp = true;
                Console.WriteLine($"{Time.time,6:F1} s: the player gets out of bed at {status.Player.transform.position}; Granny is " + (granny.activeSelf ? "up at " + granny.transform.position : "away"));
            }
            // Prints every 180th frame once the player is up; at a FrameTime of 1/60, that is
            // every 3 s.
            if (Time.frameCount % 180 == 0 && playerUp)
                Console.WriteLine($"{Time.time,6:F1} s: player at {status.Player.transform.position}, Granny at {granny.transform.position}, looking at: " +
                    (ray.T_HighlightItem.gameObject.activeSelf ? ray.T_HighlightItem.GetComponent<TMP_Text>().text : "nothing"));
        }
        Console.WriteLine("Prefs now: Diff=" + PlayerPrefs.GetInt("Diff") + " Granny=" + PlayerPrefs.GetInt("Granny"));
    }
}
