/*
 * Shows the Game Jolt sign-in state and keeps achievements and skin unlocks in step between
 * PlayerPrefs and the signed-in account. On the first frame after each sign-in, Update pulls
 * unlocked trophies into PlayerPrefs and requests the "unlocked_skins" data-store entry, which
 * SyncSkins merges in both directions. For six seconds after Start, Update also unlocks the trophy
 * for each achievement marked 1 in PlayerPrefs, until the AvailabilityGone coroutine clears
 * AvailableToTrophy. SkinToCloud appends one skin key to the stored record, and SignInStart and
 * UnlockTrophy pass straight to the Game Jolt API.
 */
using System.Collections;
using UnityEngine;
using GameJolt.API;
using GameJolt.API.Objects;
using GameJolt.UI;
using TMPro;

public class GameJoltMenu : MonoBehaviour
{
    public TMP_Text UsernameText;
    public bool AvailableToTrophy;
    public bool sessionSynced;

    /// <summary>
    /// SyncSkins joins each tier with each item into a key such as "Rainbow_CarKey", giving 50 keys
    /// for these defaults; as public fields they can be changed in the inspector.
    /// </summary>
    public string[] tierNames = { "Rainbow", "Pink", "Purple", "Red", "Yellow", "Orange", "Green", "Blue", "Grey", "Brown" };
    public string[] itemNames = { "CarKey", "WPKey", "Screwdriver", "Pliers", "ChainCutter" };

    public GameJoltMenu()
    {
        // Starts true so Update pushes local trophies from the first frame until AvailabilityGone
        // clears it.
        AvailableToTrophy = true;
    }

    void Start()
    {
        StartCoroutine(AvailabilityGone());
    }

    void Update()
    {
        GameJoltAPI api = GameJoltAPI.Instance;

        if (api == null || api.CurrentUser == null)
        {
            UsernameText.text = "Not signed in";
            // Clearing the flag on sign-out means a later sign-in runs the pull again.
            sessionSynced = false;
        }
        else
        {
            UsernameText.text = "Signed in as: " + api.CurrentUser.Name;

            if (!sessionSynced)
            {
                // Set before the requests are sent, so later frames do not send them again while
                // the replies are pending.
                sessionSynced = true;

                Trophies.Get(delegate (Trophy[] trophies)
                {
                    if (trophies == null) return;

                    bool changedAnything = false;

                    foreach (var trophy in trophies)
                    {
                        if (trophy != null && trophy.Unlocked)
                        {
                            // An ID with no case in AchievementKey maps to null and is skipped.
                            string achievementKey = AchievementKey(trophy.ID);

                            // Writes only keys not yet at 1, so PlayerPrefs.Save below runs only
                            // when a trophy added something new.
                            if (!string.IsNullOrEmpty(achievementKey) && PlayerPrefs.GetInt(achievementKey) != 1)
                            {
                                PlayerPrefs.SetInt(achievementKey, 1);
                                changedAnything = true;
                            }
                        }
                    }

                    if (changedAnything)
                    {
                        PlayerPrefs.Save();
                    }
                });

                DataStore.Get("unlocked_skins", false, SyncSkins);
            }
        }

        // Once the six-second window has passed, Update stops here on each frame.
        if (!AvailableToTrophy) return;

        // While the trophy window is open, unlock trophies for achievements stored in PlayerPrefs.
        (string key, int id)[] localTrophies = new[]
        {
            ("NoDie",                         283418),
            ("EX_Robo",                      283415),
            ("EX_Both",                      283416),
            ("IM_Both",                      283417),
            ("HOL_Esc",                      283420),
            ("SlendrinaUnlock",              283414),
            ("IM_NoWP",                      283419),
            ("HOL_AllRoutesExtrasBoth",      283421),
            ("EX_Door",                      283693),
            ("EX_Car",                       283691),
            ("EX_Pipe",                      283692),
            ("Unseen",                       283694),
            ("NoWP",                         283695),
            ("HARD_Pipe",                    283687),
            ("HARD_Car",                     283688),
            ("HARD_BothRobo",                283689),
            ("HARD_NoDyingBoth",             283690),
            ("EX_BothRobo",                  283696),
            ("EX_AllRouteNo",                283697),
            ("EX_AllRouteYes",               283698),
            ("IM_Door",                      283699),
            ("IM_Car",                       283700),
            ("IM_Pipe",                      283701),
            ("IM_Robo",                      283702),
            ("IM_NoSee",                     283703),
            ("HOL_Robo",                     283704),
            ("HOL_Both",                     283705),
        };

        // Each key/ID pair here must match AchievementKey, or that trophy syncs in one direction
        // only. A missing PlayerPrefs key reads as 0 and counts as not earned.
        foreach (var (key, id) in localTrophies)
        {
            // This runs on each frame of the window, so an earned key is sent once per frame, for
            // example about 360 times over six seconds at 60 frames per second.
            if (PlayerPrefs.GetInt(key) == 1)
            {
                Trophies.Unlock(id);
            }
        }
    }

    void SyncSkins(string cloudJson)
    {
        // Starts as an empty list so that, with no cloud record, the loop below still gathers
        // every local skin and writes a new record.
        CloudSkinData cloudData = new CloudSkinData { skinKeys = new System.Collections.Generic.List<string>() };
        bool cloudSkinRecordExists = !string.IsNullOrEmpty(cloudJson);

        if (cloudSkinRecordExists)
        {
            cloudData = JsonUtility.FromJson<CloudSkinData>(cloudJson);

            // A parse that yields no object or no list ends the sync before either direction runs.
            if (cloudData == null || cloudData.skinKeys == null) return;

            bool changedAnything = false;

            foreach (string unlockedSkin in cloudData.skinKeys)
            {
                // Cloud keys only add unlocks locally here; a local skin missing from the cloud is
                // kept.
                if (PlayerPrefs.GetInt(unlockedSkin) != 1)
                {
                    PlayerPrefs.SetInt(unlockedSkin, 1);
                    changedAnything = true;
                }
            }

            if (changedAnything)
            {
                PlayerPrefs.Save();
            }
        }

        bool shouldWriteCloudBack = false;

        foreach (string tier in tierNames)
        {
            foreach (string item in itemNames)
            {
                // For example, tier "Pink" and item "Pliers" give "Pink_Pliers".
                string skinKey = tier + "_" + item;

                if (PlayerPrefs.GetInt(skinKey) == 1)
                {
                    if (cloudData == null || cloudData.skinKeys == null) return;

                    // The Contains test keeps this pass from adding a key twice.
                    if (!cloudData.skinKeys.Contains(skinKey))
                    {
                        cloudData.skinKeys.Add(skinKey);
                        shouldWriteCloudBack = true;
                    }
                }
            }
        }

        if (shouldWriteCloudBack)
        {
            string updatedJson = JsonUtility.ToJson(cloudData);
            // The write result is ignored; skins still missing from the cloud are added again
            // whenever SyncSkins next runs.
            DataStore.Set("unlocked_skins", updatedJson, false, delegate (bool success) { });
        }
    }

    public void SkinToCloud(string newSkinKey)
    {
        DataStore.Get("unlocked_skins", false, delegate (string cloudJson)
        {
            // Reads the stored record first and adds to it, so keys already saved by SyncSkins or
            // earlier calls are kept.
            CloudSkinData loadedData = new CloudSkinData { skinKeys = new System.Collections.Generic.List<string>() };

            if (!string.IsNullOrEmpty(cloudJson))
            {
                loadedData = JsonUtility.FromJson<CloudSkinData>(cloudJson);
            }

            // Returns without writing when the key is already stored or the record cannot be
            // parsed.
            if (loadedData == null || loadedData.skinKeys == null || loadedData.skinKeys.Contains(newSkinKey)) return;

            loadedData.skinKeys.Add(newSkinKey);

            string updatedJson = JsonUtility.ToJson(loadedData);
            DataStore.Set("unlocked_skins", updatedJson, false, delegate (bool success)
            {
                if (success) Debug.Log("Cloud saved new skin unlock: " + newSkinKey);
            });
        });
    }

    /// <summary>
    /// Reverse of localTrophies. Null means the trophy has no local achievement key.
    /// </summary>
    private string AchievementKey(int id)
    {
        // Each case must be the reverse of a pair in localTrophies; for example 283418 returns
        // "NoDie", the key paired with it there.
        switch (id)
        {
            case 283414: return "SlendrinaUnlock";
            case 283415: return "EX_Robo";
            case 283416: return "EX_Both";
            case 283417: return "IM_Both";
            case 283418: return "NoDie";
            case 283419: return "IM_NoWP";
            case 283420: return "HOL_Esc";
            case 283421: return "HOL_AllRoutesExtrasBoth";
            case 283687: return "HARD_Pipe";
            case 283688: return "HARD_Car";
            case 283689: return "HARD_BothRobo";
            case 283690: return "HARD_NoDyingBoth";
            case 283691: return "EX_Car";
            case 283692: return "EX_Pipe";
            case 283693: return "EX_Door";
            case 283694: return "Unseen";
            case 283695: return "NoWP";
            case 283696: return "EX_BothRobo";
            case 283697: return "EX_AllRouteNo";
            case 283698: return "EX_AllRouteYes";
            case 283699: return "IM_Door";
            case 283700: return "IM_Car";
            case 283701: return "IM_Pipe";
            case 283702: return "IM_Robo";
            case 283703: return "IM_NoSee";
            case 283704: return "HOL_Robo";
            case 283705: return "HOL_Both";
            default: return null;
        }
    }

    IEnumerator AvailabilityGone()
    {
        // WaitForSeconds counts scaled time, so a timeScale of 0 holds the window open.
        yield return new WaitForSeconds(6f);
        AvailableToTrophy = false;
    }

    public void SignInStart()
    {
        GameJoltUI.Instance.ShowSignIn();
    }

    public void UnlockTrophy(int t)
    {
        // The ID is passed on unchecked; unlike Update, this does not consult PlayerPrefs.
        Trophies.Unlock(t);
    }
}
