using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;

public class Gameovers : MonoBehaviour { //For gameovers.

	public GameObject Scene1; //Usual scene
	public GameObject Scene2; //Backyard
	public GameObject Scene3; //Garage
	public GameObject Scene4; //Attic
	public Animation RoboAnim; //Robot anim


	//SENSOR GAMEOVER
	public GameObject Sensors;
	public GameObject GrannyCar;
	public Transform Car; //Outside car, in garage
	public Transform CarRepos; //Position usable in garage (as usual)

	//EXTRAS
	public Animation Door; //Anim.the door
	public Transform PosGrannyStairs; //Granny basement stair search position
	public Transform PosGrannyEnd_Backyard, PosGrannyEnd_Attic; //Granny end
	public Transform PosGrandpaStairs; //Grandpa basement stair search position
	public Transform PosGrandpaEnd_Basement, PosGrandpaEnd_Basement_2, PosGrandpaEnd_Backyard, PosGrandpaEnd_Garage, PosGrandpaEnd_Robot;
	//Grandpa end


	//EXTRAS 2 - For game over.
	public GameObject BG;
	public GameObject OldB;
	public bool Fadin;
	public Image Black; //Fade in/out: For "JUMPSCARE"
	public Color BlackColor;
	public bool AbleBlack;
	public float Speed = 2.0f;
	public float Speed2 = 1.5f;
	public GameObject TextEnd; //For end

	//Ends variations
	public GameObject GrannyThere;
	public GameObject Granpa;
	public GameObject BGN; //Background noise.
	public GameObject MainUIElem; //Grouped elements.
	public GameObject MomSpiderDeactivate; //Deactivate.

	//GRANNY + GRANDPA RAGLESS
	public Transform HeadAtticGO, HeadGarageGO, HeadBasementGO, HeadBasementGO_2, HeadRobotGO, HeadBackyardGO;
	public Renderer[] GrannyWPs; //Used in game over
	public GameObject Oldteeth, Creepyteeth; //Teeth

	public ScreenEffects SE; //Blurs



	/// <summary>
	/// Black receives the alpha computed on the previous frame, so the shown fade runs one frame
	/// behind. At Speed 2 a full fade-out from alpha 1 takes 0.5 s; at Speed2 1.5 a fade-in takes
	/// about 0.67 s.
	/// </summary>
	void Update () { //Fade in/out: For "JUMPSCARE"
		if (AbleBlack) {
 
			Black.color = BlackColor;
			float NewValue = BlackColor.a;
			if (Fadin) { NewValue -= Time.deltaTime * Speed; } //Fade out
			else { NewValue += Time.deltaTime * Speed2; } //Fade in

			// Clamping keeps alpha in 0..1, so the fade stops at fully clear or fully black
			// instead of overshooting.
			BlackColor.a = Mathf.Clamp01(NewValue);
		}
	}




	public void GameOverCall(){ //Starts the game over.
		//Delete ragdolled models, if they do exist.
		string[] Victims = {"GrannyFreezeDoll(Clone)", "GrandpaFreezeDoll(Clone)", "Shotgun(Clone)", "GrannyRagdoll(Clone)", "GranpaRagdoll(Clone)"};

		// Instantiated copies carry the "(Clone)" suffix, so these names only match spawned
		// copies. Find returns one active object per name, so each pass removes at most one of
		// each.
		foreach (string victimName in Victims) //Foreach in these cases - this would avoid doing "find" incorrectly (spaces count)
		{
			GameObject ObjVictim = GameObject.Find(victimName);
			if (ObjVictim != null) { Destroy(ObjVictim); }
		}

		

		GrannyThere.SetActive(false);
		Granpa.SetActive(false);
		OldB.SetActive(false);
		Black.gameObject.SetActive(true);
		BG.SetActive(false);
		AbleBlack = true;
		MomSpiderDeactivate.SetActive(false);

		// The coroutine runs until its first yield and resumes next frame, so the fog and UI
		// changes below are applied before any scene is staged.
		StartCoroutine(GameOverStart());
		RenderSettings.fog = false; //Remove fog as it looks weird over the black bg.
		MainUIElem.SetActive(false);
	}
	

	public void EndProcess(){ //Starts the end sequence.
		StartCoroutine(EndOver());
	}

	private IEnumerator EndOver(){ //End game: show the end text, fade it out, return to the menu.
		yield return new WaitForSeconds(2.0f);
		TextEnd.SetActive(true);
		yield return new WaitForSeconds(4.0f);
		Image imgComp = TextEnd.GetComponent<Image>();
		if (imgComp){
			imgComp.CrossFadeAlpha(0, 1.5f, false);
			yield return new WaitForSeconds(3.5f);
			SceneManager.LoadScene("Menu"); //At this point, the game determines a return to the menu.
		}
	}

	// Move an existing character object to a target transform.
	private static void Place(GameObject go, Transform at){ go.transform.position = at.position; go.transform.rotation = at.rotation; }

	// Show Granny at a position, optionally play a clip, then stop her
	// logic so she acts as a static prop. Returns the AI controller.
	private AI_Granny ShowGranny(Transform at, string clip){
		// The character is activated before its components are read and placed.
		GrannyThere.SetActive(true);
		AI_Granny granny = GrannyThere.GetComponent<AI_Granny>();
		granny.EnemyVision.enabled = false;
		// The agent is disabled before Place, so it cannot move the character off the placed
		// transform.
		granny.Agent.enabled = false;
		if (clip != null) granny.Anim.Play(clip);
		granny.enabled = false;
		Place(GrannyThere, at);
		return granny;
	}

	// Mirror of ShowGranny for Grandpa, with the BoneController staring setup.
	// His equipped weapon prop is set active to match the player's choice.
	private void ShowGrandpa(Transform head, Transform at){
		Granpa.SetActive(true);
		AI_Grandpa gp = Granpa.GetComponent<AI_Grandpa>();
		gp.EnemyVision.enabled = false;
		gp.Agent.enabled = false;
		gp.Anim.Play(gp.Idle.name);
		gp.SetNewBoneControllerStare(head);
		gp.enabled = false;
		gp.BC.enabled = true;
		// Any value other than 1 or 2 shows no weapon.
		int pick = PlayerPrefs.GetInt("Grandpa");
		if (pick == 1) gp.Cane.SetActive(true);
		else if (pick == 2) gp.Shotgun.SetActive(true);
		Place(Granpa, at);
	}

	// True when Grandpa is enabled (cane or shotgun).
	private static bool GrandpaOn(){ int pick = PlayerPrefs.GetInt("Grandpa"); return pick == 1 || pick == 2; }

	// Region flags used by the level background logic (attic/cellar/house).
	private void SetRegion(bool attic, bool house){
		BGManager bg = BGN.GetComponent<BGManager>();
		bg.InAttic = attic; bg.InCellar = false; bg.InHouse = house; bg.InOutside = false;
		bg.CellarMusic.gameObject.SetActive(false);
	}

	// Granny/Grandpa stair-search arrangement (scene 1 and robot-less fallback).
	private void StairsScene(){
		ShowGranny(PosGrannyStairs, GrannyThere.GetComponent<AI_Granny>().Idle.name);
		Oldteeth.SetActive(false); Creepyteeth.SetActive(true);
		SetRegion(false, false);
		Door["SmallDoorOpen_0"].speed = 10f;
		Door.Play("SmallDoorOpen_0");
		Scene1.SetActive(true);
		PlayerPrefs.SetInt("GameOverWhich", 1);
		// This also advances the rotation to the backyard scene next time.
		if (GrandpaOn()) ShowGrandpa(HeadBasementGO, PosGrandpaEnd_Basement);
	}

	private IEnumerator GameOverStart(){ //GameOverObj "Cutscene" called here.
		yield return new WaitForSeconds(0); //Remark: GrannyThere is the useful model.

		int Diffic = PlayerPrefs.GetInt("Diff"); //Check difficulty.
		// LoadScene takes effect later, so the cleanup after this block still runs on this call.
		if (PlayerPrefs.GetInt("Granny") != 1 && Diffic != 3 && Diffic != 4 && Diffic != 5) { //Not even Granny? Then don't we need to be here. (It bugs otherwise)
			SceneManager.LoadScene("Menu"); //Return to menu.
		}
		else {
			// The scenes rotate 0 stairs, 1 backyard, 2 garage, 3 attic, 4 robot, then back to 0.
			// Without extras, 4 falls back to stairs and sets 1. Any value outside 0..4 stages no
			// scene.
			int Choice = PlayerPrefs.GetInt("GameOverWhich"); //Which game over scene comes next.
	
			if (Choice == 0){ //Stairs
				StairsScene(); //Usual scene.
			}
			else if (Choice == 1){ //Backyard
				Scene2.SetActive(true);
				ShowGranny(PosGrannyEnd_Backyard, null);
				Oldteeth.SetActive(false); Creepyteeth.SetActive(true);
				DisableGrannyWPs();
				SetRegion(false, false);
				PlayerPrefs.SetInt("GameOverWhich", 2);
				if (GrandpaOn()) ShowGrandpa(HeadBackyardGO, PosGrandpaEnd_Backyard);
			}
			else if (Choice == 2){ //Garage
				Sensors.SetActive(false);
				// Only the position is reset; the car's rotation is left as it is.
				Car.position = CarRepos.position; //Instantly place the car. (In case it bugs)

				Scene3.SetActive(true);
				SetRegion(false, true);
				PlayerPrefs.SetInt("GameOverWhich", 3);
				if (GrandpaOn()) ShowGrandpa(HeadGarageGO, PosGrandpaEnd_Garage);
			}
			else if (Choice == 3){ //Attic
				if (GrandpaOn()) ShowGrandpa(HeadAtticGO, PosGrandpaStairs);

				Scene4.SetActive(true); //Zone: Attic
				ShowGranny(PosGrannyEnd_Attic, "GameOver_AtticPush");
				Oldteeth.SetActive(false); Creepyteeth.SetActive(true);
				DisableGrannyWPs();
				SetRegion(false, false);
				PlayerPrefs.SetInt("GameOverWhich", 4);
			}
			else if (Choice == 4){ //Robot & basement (if robot)
				if (PlayerPrefs.GetInt("Extras") == 1){ //Robot
					RoboAnim.Play("GameOverRobot");

					//Temp background behaviour (attic).
					SetRegion(true, false);
					// With extras on, this is the only branch that wraps the rotation back to the
					// stairs scene.
					PlayerPrefs.SetInt("GameOverWhich", 0);
					if (GrandpaOn()) ShowGrandpa(HeadRobotGO, PosGrandpaEnd_Robot);
				}
				else { //No extras: use the stairs scene.
					StairsScene();
				}
			}
		}

		GameObject Ldetect = GameObject.Find("P_R_D(Clone)");
		if (Ldetect != null) { Destroy(Ldetect); }

		if (SE){
			if (SE.V && SE.V.intensity != null)
			{ SE.V.intensity.value = 0f;
				if (SE.G && SE.G.intensity != null)
				{ SE.G.intensity.value = 0f;
				SE.Blinded = false;
				}
			}
		} //Remove screen effects
	}


	public void DisableGrannyWPs(){ //Granny WIPs in game over model
		foreach (Renderer GrannyWP in GrannyWPs){
			GrannyWP.enabled = false;
		}
	}


	public void BasementSwitchGrandpaPosition(){ //For going back into the house from basement (regardless of robot-tuned or not: It is the inactive status that matters).
		AI_Grandpa GP = Granpa.GetComponent<AI_Grandpa>();
		if (!GP) { return; }; //If not possible, skip the loops.
		GP.enabled = true;
		GP.SetNewBoneControllerStare(HeadBasementGO_2);
		GP.enabled = false; //Setting the bone controller requires hitting the script first (and remembering the order).
		if (!GP.BC) { return; }; //If not possible, skip the loops.
		GP.BC.enabled = true;
		// The bone controller is enabled before the move, so the stare target is set up when he
		// arrives.
		Place(Granpa, PosGrandpaEnd_Basement_2); //Transform new positions (bugs out otherwise when using main pos.)

	}
}
