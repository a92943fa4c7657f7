/*
 * Sets up the level at scene start from values saved in PlayerPrefs, deciding which objects are
 * active and where movable items sit. Start first picks between the extras layout and a standard
 * layout, whose contents depend on the saved version number and the FlashL flag. It then handles
 * the difficulty-based random placements, the optional Grandpa vase and poison trap, the preset
 * choice, the number pad spot and which hanging rat is marked. ApplyPreset records the applied
 * preset in PresetChoosenCurrent, which Update reads every frame to keep two preset-dependent
 * objects in step for versions 3 and 4.
 */
using UnityEngine;

public class ObjectsManager : MonoBehaviour
{
	public GameObject AreaCover;
	public GameObject AreaCoverSubBasement;
	public GameObject ElectricCoil;
	public GameObject OmGiStuff;
	public GameObject[] ExtrasItems;
	public GameObject Preset1O;
	public GameObject Preset2O;
	public GameObject Preset3O;
	public GameObject Preset4O;
	public GameObject Preset5O;
	public GameObject Preset1First;
	public GameObject Preset2First;
	public GameObject Preset3First;
	public GameObject Preset4First;
	public GameObject BatteryPL1;
	public GameObject BatteryPL2;
	public GameObject BatteryPL3;
	public GameObject BatteryPL4;
	public GameObject BatteryPL5;
	public GameObject GuillotinePL1;
	public GameObject GuillotinePL2;
	public GameObject GuillotinePL3;
	public GameObject GuillotinePL4;
	public GameObject GuillotinePL5;
	public GameObject AllItemsMelon;
	public GameObject BatterysCodes;
	public GameObject MainItems;
	public GameObject CodePL1;
	public GameObject CodePL2;
	public GameObject CodePL3;
	public GameObject CodePL4;
	public GameObject CodePL5;
	public GameObject NumberPad1;
	public GameObject NumberPad2;
	public Transform[] PositionsNumberPad;
	public GameObject PaintingBedroom;
	public Transform PaintingBedroomRepos;
	public Transform ObjectResetPointOld;
	public Transform ObjResetPoint;
	public float NumberChoosen;
	public GameObject GrandpaVase;
	public Transform[] VasePositionsGrandpa;
	public GameObject Crossbow;
	public GameObject CrossbowOnly;
	public GameObject PTrap;
	public GameObject FTrap;
	public Transform[] SpawnsPoison;
	public GameObject AmmoThere;
	public GameObject TB1;
	public GameObject TB2;
	public GameObject TB3;
	public GameObject TB4;
	public Transform[] TB1_POSES;
	public Transform[] TB2_POSES;
	public Transform[] TB3_POSES;
	public Transform[] TB4_POSES;
	public GameObject Pieces;
	public GameObject FirstVer;
	public GameObject OldVer;
	public GameObject WeaponKeyP4OneFour;
	public GameObject CuttingPliersP2Old;
	public GameObject WPKeyFourCompartment;
	/// <summary>
	/// Index (0 to 4) of the preset ApplyPreset last applied, stored as a float; Update compares it
	/// to exact constants 1f and 3f.
	/// </summary>
	public float PresetChoosenCurrent;
	public Transform SetPic3ToSpotPos;
	public Transform SetPic4ToSpotPos;
	public Transform PicturePos_3;
	public Transform PicturePos_4_1;
	public Transform PicturePos_4_2;
	public Transform SetVaseToHousePos;
	public Transform SpiderCellarVasePos;
	public Transform SewerVasePos1;
	public Transform SewerVasePos2;
	public Transform SewerVasePos3;
	public Transform AtticVasePos1;
	public Transform AtticVasePos2;
	public Transform BackyardVasePos;
	public Transform CellarVasePos;
	public GameObject Seed_Main;
	public GameObject Seed_Extra;
	public GameObject Seed_17;
	public GameObject Seed_16;
	public GameObject Seed_15;
	public GameObject Seed_14;
	public GameObject Seed_13;
	public GameObject Seed_12;
	public GameObject Seed_11;
	public GameObject Seed_10;
	public GameObject SeedStuff;
	/// <summary>
	/// Eight disable groups; Start indexes them by saved version, from DisableOneZeroObjects at 0
	/// to DisableOneSevenObjects at 7.
	/// </summary>
	public GameObject[] DisableOneSevenObjects;
	public GameObject[] DisableOneSixObjects;
	public GameObject[] DisableOneFiveObjects;
	public GameObject[] DisableOneFourObjects;
	public GameObject[] DisableOneThreeObjects;
	public GameObject[] DisableOneTwoObjects;
	public GameObject[] DisableOneOneObjects;
	public GameObject[] DisableOneZeroObjects;
	public Transform PtrapSafe;
	public RemoteRat RemoteRatHang1;
	public RemoteRat RemoteRatHang2;
	public GameObject Spray;

	/// <summary>
	/// Every element must be non-null, since each one is switched without a check.
	/// </summary>
	private static void SetAll(GameObject[] objects, bool on)
	{
		foreach (GameObject item in objects)
		{
			item.SetActive(on);
		}
	}

	/// <summary>
	/// Moves the given marker transform itself onto SetVaseToHousePos, so several markers can end
	/// up at the same spot.
	/// </summary>
	private void ToHouse(Transform t)
	{
		t.position = SetVaseToHousePos.position;
	}

	/// <summary>
	/// Copies both position and rotation; scale and parent are left as they were.
	/// </summary>
	private static void PlaceAt(GameObject go, Transform at)
	{
		go.transform.position = at.position;
		go.transform.rotation = at.rotation;
	}

	private void Start()
	{
		// GetInt returns 0 for a missing key, so without a saved Extras value the standard layout
		// is used.
		if (PlayerPrefs.GetInt("Extras") == 0)
		{
			OmGiStuff.SetActive(false);
			int version = PlayerPrefs.GetInt("CURVERSION");
			bool flashL = PlayerPrefs.GetInt("FlashL") == 1;
			// Version 8 uses the main item set, plus Seed_Main when FlashL is 1.
			if (version == 8)
			{
				AllItemsMelon.SetActive(false);
				BatterysCodes.SetActive(false);
				MainItems.SetActive(true);
				if (flashL)
				{
					SeedStuff.SetActive(true);
					Seed_Main.SetActive(true);
				}
			}
			else if (version >= 0 && version <= 7)
			{
				if (flashL)
				{
					SeedStuff.SetActive(true);
					// The version picks one seed from this array, which runs from Seed_10 to
					// Seed_17; for example, version 3 turns on Seed_13.
					new GameObject[8] { Seed_10, Seed_11, Seed_12, Seed_13, Seed_14, Seed_15, Seed_16, Seed_17 }[version].SetActive(true);
					BatterysCodes.SetActive(false);
					AllItemsMelon.SetActive(false);
					MainItems.SetActive(true);
					GameObject[][] disableGroups = new GameObject[8][]
					{
						DisableOneZeroObjects,
						DisableOneOneObjects,
						DisableOneTwoObjects,
						DisableOneThreeObjects,
						DisableOneFourObjects,
						DisableOneFiveObjects,
						DisableOneSixObjects,
						DisableOneSevenObjects
					};
					// Turns off every group from index 7 down to the version, inclusive; for
					// example, version 5 turns off the seven, six and five groups and leaves
					// groups 0 to 4 active.
					for (int group = 7; group >= version; group--)
					{
						SetAll(disableGroups[group], on: false);
					}
				}
				else
				{
					// Without FlashL, older versions move pictures, the reset point and vase
					// markers; each check turns on all older versions at once.
					if (version == 0)
					{
						FirstVer.SetActive(true);
					}
					else
					{
						OldVer.SetActive(true);
					}
					// Version 3 moves the bedroom painting, the attic, sewer and spider-cellar
					// vase markers. It leaves the reset point, pictures, cellar and backyard
					// markers alone.
					if (version <= 4)
					{
						PlaceAt(PaintingBedroom, PaintingBedroomRepos);
					}
					if (version <= 2)
					{
						ObjResetPoint.position = ObjectResetPointOld.position;
					}
					if (version == 0)
					{
						ToHouse(CellarVasePos);
					}
					if (version <= 1)
					{
						PicturePos_3.transform.position = SetPic3ToSpotPos.position;
					}
					if (version <= 2)
					{
						PicturePos_4_1.transform.position = SetPic4ToSpotPos.position;
						PicturePos_4_2.transform.position = SetPic4ToSpotPos.position;
					}
					if (version <= 4)
					{
						ToHouse(AtticVasePos1);
						ToHouse(AtticVasePos2);
					}
					if (version <= 6)
					{
						ToHouse(SewerVasePos1);
						ToHouse(SewerVasePos2);
						ToHouse(SewerVasePos3);
					}
					ToHouse(SpiderCellarVasePos);
					if (version <= 2)
					{
						ToHouse(BackyardVasePos);
					}
				}
			}
			// Reached for any non-extras version, including values outside 0 to 8, which change
			// nothing else in this branch.
			ElectricCoil.SetActive(false);
		}
		else
		{
			// The extras layout turns on the ExtrasItems and removes both area covers; the version
			// number is not read here.
			SetAll(ExtrasItems, on: true);
			MainItems.SetActive(true);
			AllItemsMelon.SetActive(false);
			BatterysCodes.SetActive(false);
			AreaCover.SetActive(false);
			AreaCoverSubBasement.SetActive(false);
			if (PlayerPrefs.GetInt("FlashL") == 1)
			{
				SeedStuff.SetActive(true);
				Seed_Extra.SetActive(true);
			}
		}
		AmmoThere.SetActive(true);
		int difficulty = PlayerPrefs.GetInt("Diff");
		// On difficulty 0 or 1, each of the four TB objects gets its own independent random pose,
		// so two of them can use the same index.
		if (difficulty == 0 || difficulty == 1)
		{
			Pieces.SetActive(true);
			int tb1Index = Random.Range(0, TB1_POSES.Length);
			int tb2Index = Random.Range(0, TB2_POSES.Length);
			int tb3Index = Random.Range(0, TB3_POSES.Length);
			int tb4Index = Random.Range(0, TB4_POSES.Length);
			PlaceAt(TB1, TB1_POSES[tb1Index]);
			PlaceAt(TB2, TB2_POSES[tb2Index]);
			PlaceAt(TB3, TB3_POSES[tb3Index]);
			PlaceAt(TB4, TB4_POSES[tb4Index]);
		}
		int grandpaMode = PlayerPrefs.GetInt("Grandpa");
		// Random.Range with ints excludes the upper bound, so any entry of VasePositionsGrandpa
		// can be picked; the array must not be empty.
		if (grandpaMode == 1 || grandpaMode == 2)
		{
			GrandpaVase.SetActive(true);
			GrandpaVase.transform.position = VasePositionsGrandpa[Random.Range(0, VasePositionsGrandpa.Length)].position;
		}
		// The Poison Trap option places the trap at one of its spawns, picked at random.
		if (PlayerPrefs.GetInt("PoisonTrap") == 1)
		{
			PTrap.SetActive(true);
			PlaceAt(PTrap, SpawnsPoison[Random.Range(0, SpawnsPoison.Length)]);
		}
		// Choice 0 reuses the stored Preset, 1 picks one at random, and 2 to 6 select presets 0 to
		// 4 directly; for example, choice 4 gives preset 2.
		int presetChoice = PlayerPrefs.GetInt("PresetChoosin");
		int preset = -1;
		GameObject first = Preset1First;
		if (presetChoice == 0)
		{
			preset = PlayerPrefs.GetInt("Preset");
		}
		else if (presetChoice == 1)
		{
			// Random picks 0 to 4; Preset4First is used as the first object only if 4 comes up.
			preset = Random.Range(0, 5);
			first = Preset4First;
		}
		else if (presetChoice >= 2 && presetChoice <= 6)
		{
			preset = presetChoice - 2;
		}
		// A preset outside 0 to 4 matches no case, so no battery, code or guillotine is turned on
		// and PresetChoosenCurrent keeps its inspector value.
		switch (preset)
		{
		case 0:
			ApplyPreset(BatteryPL1, CodePL1, GuillotinePL1, 1, Preset1First, Preset1O, 0f);
			break;
		case 1:
			ApplyPreset(BatteryPL2, CodePL2, GuillotinePL2, 2, Preset2First, Preset2O, 1f);
			break;
		case 2:
			ApplyPreset(BatteryPL3, CodePL3, GuillotinePL3, 3, Preset3First, Preset3O, 2f);
			break;
		case 3:
			ApplyPreset(BatteryPL4, CodePL4, GuillotinePL4, 4, Preset4First, Preset4O, 3f);
			break;
		case 4:
			// Preset 5 stores 0 as the next preset, so a stored choice cycles 0, 1, 2, 3, 4 and
			// then back to 0.
			ApplyPreset(BatteryPL5, CodePL5, GuillotinePL5, 0, first, Preset5O, 4f);
			break;
		}
		// Both pads share one random index, so they always land on the same spot.
		int padIndex = Random.Range(0, PositionsNumberPad.Length);
		PlaceAt(NumberPad1, PositionsNumberPad[padIndex]);
		PlaceAt(NumberPad2, PositionsNumberPad[padIndex]);
		// Exactly one rat gets TheOne set to true; the other's flag is left as it was.
		int ratIndex = Random.Range(0, 2);
		if (ratIndex == 0)
		{
			RemoteRatHang1.TheOne = true;
		}
		else if (ratIndex == 1)
		{
			RemoteRatHang2.TheOne = true;
		}
		// GrannyWP 1 removes the crossbow-only object and GrannyWP 2 removes the spray, but only
		// when Granny is 1.
		if (PlayerPrefs.GetInt("GrannyWP") == 1 && PlayerPrefs.GetInt("Granny") == 1)
		{
			CrossbowOnly.SetActive(false);
		}
		if (PlayerPrefs.GetInt("GrannyWP") == 2 && PlayerPrefs.GetInt("Granny") == 1)
		{
			Spray.SetActive(false);
		}
	}

	/// <summary>
	/// Activates the preset's objects and saves next as Preset right away, so the following run
	/// with choice 0 uses the next preset.
	/// </summary>
	private void ApplyPreset(GameObject battery, GameObject code, GameObject guillotine, int next, GameObject first, GameObject layout, float current)
	{
		battery.SetActive(true);
		code.SetActive(true);
		guillotine.SetActive(true);
		PlayerPrefs.SetInt("Preset", next);
		PlayerPrefs.Save();
		first.SetActive(true);
		layout.SetActive(true);
		PresetChoosenCurrent = current;
	}

	/// <summary>
	/// Works only for versions 3 and 4 with FlashL 0; every other case returns at once, every
	/// frame.
	/// </summary>
	private void Update()
	{
		int version = PlayerPrefs.GetInt("CURVERSION");
		if ((version != 4 && version != 3) || PlayerPrefs.GetInt("FlashL") != 0)
		{
			return;
		}
		if (CuttingPliersP2Old != null)
		{
			// Keeps the old pliers active only while preset index 1 is applied, and hidden for the
			// other presets.
			CuttingPliersP2Old.SetActive(PresetChoosenCurrent == 1f);
		}
		// With preset index 3 this runs every frame, so it re-applies the swap even if something
		// else changes those objects.
		if (PresetChoosenCurrent == 3f && WeaponKeyP4OneFour != null)
		{
			SwitchOneFourVersion();
		}
	}

	/// <summary>
	/// Replaces guillotine 4 with the weapon key and hides the key compartment; all three
	/// references must be assigned.
	/// </summary>
	public void SwitchOneFourVersion()
	{
		GuillotinePL4.SetActive(false);
		WeaponKeyP4OneFour.SetActive(true);
		WPKeyFourCompartment.SetActive(false);
	}
}
