/*
 * Adds a visible-mode Outline at start, unless fog, difficulty 3 to 5, Dark, outlines turned off
 * or FlashLightIsOn rules it out. It then strips sparkle child objects.
 */
using UnityEngine;

public class OutlineCheck : MonoBehaviour
{
	public string StringSparkName = "ParticleFX_Sparkle";

	public bool CaseLet = true;

	/// <summary>
	/// Outlines setting n from 1 to 10 uses entry n-1; other settings keep the Outline's default
	/// color.
	/// </summary>
	private static readonly Color[] Colors = new Color[10]
	{
		new Color(1f, 0.897329f, 0.542453f),
		new Color(1f, 0.33283f, 0.089623f),
		new Color(1f, 0f, 0f),
		new Color(1f, 0f, 0.60728f),
		new Color(0.363837f, 0f, 1f),
		new Color(0.008893f, 0f, 1f),
		new Color(0f, 0.936078f, 1f),
		new Color(0.155037f, 0.490566f, 0.170827f),
		new Color(0.772119f, 1f, 0.29717f),
		new Color(0f, 0f, 0f)
	};

	private void Start()
	{
		int outlineSetting = PlayerPrefs.GetInt("Outlines");
		if (RenderSettings.fog)
		{
			return;
		}
		int difficulty = PlayerPrefs.GetInt("Diff");
		if (difficulty == 3 || difficulty == 4 || difficulty == 5 || PlayerPrefs.GetInt("Dark") == 1 || PlayerPrefs.GetInt("Outlines") == 0 || PlayerPrefs.GetInt("FlashLightIsOn") == 1)
		{
			return;
		}
		Outline outline = base.gameObject.AddComponent<Outline>();
		outline.OutlineMode = Outline.Mode.OutlineVisible;
		if (outlineSetting >= 1 && outlineSetting <= 10)
		{
			// For example, Outlines 3 reads Colors[2].
			outline.OutlineColor = Colors[outlineSetting - 1];
		}
		outline = base.gameObject.GetComponent<Outline>();
		if (!outline)
		{
			return;
		}
		outline.OutlineWidth = 2f;
		// A child is removed when its name begins with StringSparkName, ignoring case while
		// CaseLet is true.
		for (int index = base.transform.childCount - 1; index >= 0; index--)
		{
			Transform child = base.transform.GetChild(index);
			bool isSpark = (CaseLet ? child.name.ToLower().StartsWith(StringSparkName.ToLower()) : child.name.StartsWith(StringSparkName));
			if (isSpark && child != null)
			{
				Object.Destroy(child.gameObject);
			}
		}
	}
}
