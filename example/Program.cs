// The start: does the engine's part of loading the Menu scene (creating its objects and wiring the
// fields the scene file would set), runs frames through the stand-in's frame loop, changes an
// option, clicks Play, and reports when "Scene" is loaded.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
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

        Engine.Run(0.5f);
        Console.WriteLine("Menu shown: " + menu.Diff_Text.text + ", " + menu.Ver_Text.text + ", coins " + menu.CoinAmount.text);
        Console.WriteLine("First-launch prefs: Diff=" + PlayerPrefs.GetInt("Diff") + " Granny=" + PlayerPrefs.GetInt("Granny") + " CURVERSION=" + PlayerPrefs.GetInt("CURVERSION"));

        Console.WriteLine("Player sets Difficulty to Extreme (3)");
        menu.Difficulty.value = 3;
        Engine.Step();
        Console.WriteLine("Menu shows: " + menu.Diff_Text.text + "; Granny, ExtraLocks and Dark locked on: " + menu.Granny.isOn + ", " + menu.ExtraLocks.isOn + ", " + menu.Dark.isOn);

        Console.WriteLine("Player clicks Play");
        menu.OnClickPlay();
        menu.PlayLoad();
        float waited = 0;
        while (SceneManager.GetActiveScene().name == "Menu" && waited < 10) { Engine.Step(); waited += Engine.FrameTime; }
        Console.WriteLine("Active scene after " + waited.ToString("F2") + " s: \"" + SceneManager.GetActiveScene().name + "\"");
        Console.WriteLine("Saved options: Diff=" + PlayerPrefs.GetInt("Diff") + " Granny=" + PlayerPrefs.GetInt("Granny") + " EL=" + PlayerPrefs.GetInt("EL") + " Dark=" + PlayerPrefs.GetInt("Dark") + " Textures=" + PlayerPrefs.GetInt("Textures") + " CURVERSION=" + PlayerPrefs.GetInt("CURVERSION") + " Volume=" + PlayerPrefs.GetFloat("Volume"));
    }
}
