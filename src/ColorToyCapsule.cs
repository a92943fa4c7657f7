/*
 * Runs a coin machine that awards a randomly coloured tool skin. AttemptInsertCoin takes 0.5 saved
 * coins, plays the capsule animation and calls UnlockCertainSkin. That method rolls a weighted
 * colour tier and a random item, shows the textured model and saves the tier_item key. A tier
 * whose five items are all unlocked has its weight cut to a tenth, and UpdateRarityUI prints each
 * tier's current share. Seven seconds later, TimerToyCapsule restores the buttons, hides the prize
 * and refunds 0.25 coins for a duplicate.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class ColorToyCapsule : MonoBehaviour
{
    public GameObject TextNotEnough;
    public Animation AnimatedToyCapsule;
    public GameObject InsertCoin;
    public GameObject BackB;
    public GameObject InvB;
    public GameObject Pliers;
    public GameObject Screwdriver;
    public GameObject CarKey;
    public GameObject ChainCutter;
    public GameObject WeaponKey;

    public TMP_Text ItemText;

    /// <summary>
    /// Item identifiers are joined with tier names into keys such as Red_Pliers, and
    /// GetTextureByColor and ActivateItem recognise the same five strings.
    /// </summary>
    private static readonly string[] CapsuleItems = { "CarKey", "WPKey", "Screwdriver", "Pliers", "ChainCutter" };

    public struct Tier
    {
        public string name;
        public float chance;
        public string[] items;
    }

    public Texture2D CarKey_Rainbow, CarKey_Pink, CarKey_Purple, CarKey_Red, CarKey_Yellow,
        CarKey_Orange, CarKey_Green, CarKey_Blue, CarKey_Gray, CarKey_Brown;

    public Texture2D WPKey_Rainbow, WPKey_Pink, WPKey_Purple, WPKey_Red, WPKey_Yellow,
        WPKey_Orange, WPKey_Green, WPKey_Blue, WPKey_Gray, WPKey_Brown;

    public Texture2D Pliers_Rainbow, Pliers_Pink, Pliers_Purple, Pliers_Red, Pliers_Yellow,
        Pliers_Orange, Pliers_Green, Pliers_Blue, Pliers_Gray, Pliers_Brown;

    public Texture2D ChainCutter_Rainbow, ChainCutter_Pink, ChainCutter_Purple, ChainCutter_Red, ChainCutter_Yellow,
        ChainCutter_Orange, ChainCutter_Green, ChainCutter_Blue, ChainCutter_Gray, ChainCutter_Brown;

    public Texture2D Screwdriver_Rainbow, Screwdriver_Pink, Screwdriver_Purple, Screwdriver_Red, Screwdriver_Yellow,
        Screwdriver_Orange, Screwdriver_Green, Screwdriver_Blue, Screwdriver_Gray, Screwdriver_Brown;

    public bool GiveCoinBack;

    public TMP_Text ColorRarityText;
    public GameJoltMenu gamejoltMenuScript;
    public Tier[] tiers;

    /// <summary>
    /// Each tier gets its own copy of the item list, so changing one tier's items leaves the others
    /// alone.
    /// </summary>
    static Tier MakeTier(string name, float chance)
    {
        return new Tier
        {
            name = name,
            chance = chance,
            items = (string[])CapsuleItems.Clone()
        };
    }

    void Start()
    {
        // Base weights in rolling order, summing to about 100. Percentages are computed against
        // the current total, and the names must match the colors array in GetTextureByColor, which
        // also spells Grey.
        tiers = new Tier[]
        {
            MakeTier("Rainbow", 0.388f),
            MakeTier("Pink", 2.326f),
            MakeTier("Purple", 5.426f),
            MakeTier("Red", 6.977f),
            MakeTier("Yellow", 6.977f),
            MakeTier("Orange", 8.527f),
            MakeTier("Green", 10.853f),
            MakeTier("Blue", 13.953f),
            MakeTier("Grey", 18.605f),
            MakeTier("Brown", 25.969f)
        };

        UpdateRarityUI();
    }

    /// <summary>
    /// Shows each tier's adjusted weight over the total adjusted weight. For example, if only Brown
    /// is fully unlocked, its weight falls from 25.969 to 2.597 and the total to about 76.6, so
    /// Rainbow's share rises from 0.4% to 0.5%.
    /// </summary>
    public void UpdateRarityUI()
    {
        float totalWeight = ActiveChance();
        string result = "Color Rarity :\n";

        foreach (Tier tier in tiers)
        {
            float percent = (AdjustedChance(tier) / totalWeight) * 100f;
            result += $"- {tier.name} ({percent:F1}%)\n";
        }

        if (ColorRarityText)
        {
            ColorRarityText.text = result;
        }
    }

    public void AttemptInsertCoin()
    {
        if (AnimatedToyCapsule.isPlaying) return;

        float coins = PlayerPrefs.GetFloat("Coins", 0f);

        // The charge is taken and the prize rolled immediately, and the buttons stay hidden until
        // the coroutine ends.
        if (coins >= 0.5f)
        {
            PlayerPrefs.SetFloat("Coins", coins - 0.5f);

            InvB.SetActive(false);
            BackB.SetActive(false);
            InsertCoin.SetActive(false);

            AnimatedToyCapsule.Play("TakeOutBall");
            UnlockCertainSkin();

            StartCoroutine(TimerToyCapsule());
        }
        else
        {
            // With too few coins, the message is shown only if its object carries a TextManager.
            if (TextNotEnough)
            {
                var textManager = TextNotEnough.GetComponent<TextManager>();
                if (textManager)
                {
                    textManager.Add();
                    TextNotEnough.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// A tier counts as fully unlocked only when every one of its item keys is saved as nonzero.
    /// </summary>
    public bool IsTierFullyUnlocked(Tier tier)
    {
        foreach (string item in tier.items)
        {
            if (PlayerPrefs.GetInt($"{tier.name}_{item}", 0) == 0)
                return false;
        }
        return true;
    }

    public float AdjustedChance(Tier tier)
    {
        if (!IsTierFullyUnlocked(tier)) return tier.chance;

        return tier.chance * 0.1f;
    }

    public float ActiveChance()
    {
        float total = 0f;
        foreach (var tier in tiers)
        {
            total += AdjustedChance(tier);
        }
        return total;
    }

    public void UnlockCertainSkin()
    {
        // Walks the tiers, adding weights until the running sum reaches the roll. For example,
        // with no unlocks a roll of 2.0 passes Rainbow (0.388) and lands in Pink (2.714).
        float roll = Random.Range(0f, ActiveChance());
        float cumulative = 0f;

        foreach (Tier tier in tiers)
        {
            cumulative += AdjustedChance(tier);

            if (roll <= cumulative)
            {
                // The item within the tier is chosen uniformly, because the integer overload of
                // Random.Range excludes its upper bound.
                string actualType = tier.items[Random.Range(0, tier.items.Length)];
                string key = $"{tier.name}_{actualType}";

                ActivateItem(actualType, tier.name);

                // Three items get spaced display names, while Screwdriver and Pliers are printed
                // as their raw identifiers.
                string displayType = actualType == "WPKey" ? " Weapon Key <" :
                                     actualType == "ChainCutter" ? " Chain Cutter <" :
                                     actualType == "CarKey" ? " Car Key <" :
                                     null;

                ItemText.text = displayType != null ? $"> {tier.name}{displayType}" : $"> {tier.name} {actualType} <";

                // A repeat sets GiveCoinBack for a partial refund later, and a new unlock is saved
                // and sent to the cloud through the GameJolt menu script.
                if (PlayerPrefs.GetInt(key, 0) == 1)
                {
                    GiveCoinBack = true;
                }
                else
                {
                    GiveCoinBack = false;
                    PlayerPrefs.SetInt(key, 1);
                    PlayerPrefs.Save();
                    gamejoltMenuScript.SkinToCloud(key);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Any name other than the four listed falls back to the chain cutter model and texture set.
    /// </summary>
    public void ActivateItem(string itemName, string Color)
    {
        GameObject itemObject = itemName == "CarKey" ? CarKey :
                                itemName == "WPKey" ? WeaponKey :
                                itemName == "Screwdriver" ? Screwdriver :
                                itemName == "Pliers" ? Pliers :
                                ChainCutter;

        string type = (itemName == "CarKey" || itemName == "WPKey" || itemName == "Screwdriver" || itemName == "Pliers")
            ? itemName
            : "ChainCutter";

        itemObject.SetActive(true);

        Texture tex = GetTextureByColor(Color, type);
        Renderer renderer = itemObject.GetComponent<Renderer>();

        if (renderer)
        {
            renderer.material.mainTexture = tex;
        }
    }

    /// <summary>
    /// Each texture array is ordered like the tier list, so the colour name's index picks the
    /// entry, and an unknown type or colour returns null.
    /// </summary>
    public Texture GetTextureByColor(string color, string Type)
    {
        Texture2D[] textures = Type == "CarKey" ? new Texture2D[] { CarKey_Rainbow, CarKey_Pink, CarKey_Purple, CarKey_Red, CarKey_Yellow, CarKey_Orange, CarKey_Green, CarKey_Blue, CarKey_Gray, CarKey_Brown } :
                               Type == "WPKey" ? new Texture2D[] { WPKey_Rainbow, WPKey_Pink, WPKey_Purple, WPKey_Red, WPKey_Yellow, WPKey_Orange, WPKey_Green, WPKey_Blue, WPKey_Gray, WPKey_Brown } :
                               Type == "Screwdriver" ? new Texture2D[] { Screwdriver_Rainbow, Screwdriver_Pink, Screwdriver_Purple, Screwdriver_Red, Screwdriver_Yellow, Screwdriver_Orange, Screwdriver_Green, Screwdriver_Blue, Screwdriver_Gray, Screwdriver_Brown } :
                               Type == "Pliers" ? new Texture2D[] { Pliers_Rainbow, Pliers_Pink, Pliers_Purple, Pliers_Red, Pliers_Yellow, Pliers_Orange, Pliers_Green, Pliers_Blue, Pliers_Gray, Pliers_Brown } :
                               Type == "ChainCutter" ? new Texture2D[] { ChainCutter_Rainbow, ChainCutter_Pink, ChainCutter_Purple, ChainCutter_Red, ChainCutter_Yellow, ChainCutter_Orange, ChainCutter_Green, ChainCutter_Blue, ChainCutter_Gray, ChainCutter_Brown } :
                               null;

        if (textures == null) return null;

        string[] colors = { "Rainbow", "Pink", "Purple", "Red", "Yellow", "Orange", "Green", "Blue", "Grey", "Brown" };

        int index = System.Array.IndexOf(colors, color);
        if (index < 0) return null;

        return textures[index];
    }

    /// <summary>
    /// Runs seven seconds after a paid insert, then restores the UI, hides every prize model and
    /// refreshes the percentages so that new unlocks lower their tier's share.
    /// </summary>
    IEnumerator TimerToyCapsule()
    {
        yield return new WaitForSeconds(7);

        InvB.SetActive(true);
        BackB.SetActive(true);
        InsertCoin.SetActive(true);
        CarKey.SetActive(false);
        Pliers.SetActive(false);
        Screwdriver.SetActive(false);
        WeaponKey.SetActive(false);
        ChainCutter.SetActive(false);
        ItemText.gameObject.SetActive(false);

        UpdateRarityUI();

        // A duplicate prize returns half of the 0.5 charge.
        if (GiveCoinBack)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins", 0f) + 0.25f);
        }
    }
}
