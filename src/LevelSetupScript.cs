/*
 * Boots each gameplay scene and then referees it. Awake registers with the shared SkullptorScript
 * singleton, puts up an opaque loading screen and turns mode features on or off by match type and
 * scene build index. Start waits for the collider map, spawns players, and once the level starts
 * polls every half second for the current mode's end condition. Those checks, EndTime and
 * KillAllMinions end the round through coroutines that set levelEnded, spotlight winners and
 * either load the next scene or open the progress pause. Other scene objects call one-time hooks
 * for worms, smog, lightning, crystals and the apocalypse, and most of these restart themselves
 * until the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class LevelSetupScript : MonoBehaviour {
	//Main script for level boot, boots in sequence for each level
	public Transform[] movePoints;
	/// <summary>
	/// moveTimes[i] is how long the camera takes to reach movePoints[i], and pauseTimes[i] is how
	/// long it waits at movePoints[i] before leaving. CameraMovementTimer indexes both arrays
	/// without bounds checks, so each must be at least as long as movePoints.
	/// </summary>
	public float[] moveTimes;
	public float[] pauseTimes;
	public bool multiplayerLevel;
	public bool adventureLevel;
	public bool tutorialLevel;
	public bool matchDecided;
	public bool cinematic;
	public int killsNeeded;
	public int nextLevel;
	public bool lastLevel;
	public List<SteadyBeetCon> allEnemies = new List<SteadyBeetCon>();
	public bool displayName = true;
	/// <summary>
	/// Starts true and is cleared by ReportMinionHarm. It is only read on arena victory in
	/// SCENE_ARENA_SLATE_8, where it decides the achSenseiFirst unlock.
	/// </summary>
	bool masterkillValid = true;
	/// <summary>
	/// Used twice in LevelNameProcess, once as the hold time and once as the fade time. The name
	/// therefore stays up 2.5 seconds after typing ends.
	/// </summary>
	float nameTime = 1.25f;
	/// <summary>
	/// Shared by both loading-screen fades and by the wait in MPVictoryTransition before the scene
	/// change.
	/// </summary>
	float fadeTime = 0.5f;

	public List<Vector3> allEndCrysSpawns = new List<Vector3>();
	/// <summary>
	/// A bag drawn from without replacement. SpawnEnduranceCrystal refills it from
	/// allEndCrysSpawns.
	/// </summary>
	List<Vector3> unusedEndCrystalSpawns = new List<Vector3>();

	public GameObject enduranceCrystal;
	public float crystalDecayRate = 0.5f;

	public GameObject timeBomb;
	/// <summary>
	/// Each apocalypse bomb gets this fuse. It shrinks by 5% per round and never drops below
	/// minimumApocFuse.
	/// </summary>
	float apocFuse = 1f;
	float minimumApocFuse = 0.25f;
	public GameObject maWorms;
	public GameObject bat;
	public GameObject ghostlandsGhost;
	public GameObject nearLightning;
	public GameObject farLightning;
	public GameObject mawShadow;
	public GameObject crashSmog;

	public ColliderMapScript levelMap;

	public GameObject loadingScreen;
	public GameObject currLoadingScreen;
	public GameObject progMenu;
	public GameObject retryQuitMenu;
	public GameObject levelNamer;

	/// <summary>
	/// Only flips when a fade runs to completion. It is not changed while a fade is still in
	/// progress.
	/// </summary>
	public bool loadinScreenOn;

	/// <summary>
	/// Index of the move point the camera last reached. It starts at 0, so the camera is assumed to
	/// begin at movePoints[0].
	/// </summary>
	int currentCamPoint;

	public int hiddenHunters;

	/// <summary>
	/// Each KillAllMinions call takes one off. The wipe happens once this reaches zero or below, so
	/// a level set to 2 wipes on the second call, and one left at 0 wipes on the first call.
	/// </summary>
	public int bossCount;

	/// <summary>
	/// Makes the minion wipe happen only once, even if KillAllMinions keeps being called after
	/// bossCount passes zero.
	/// </summary>
	bool killTriggered;

	/// <summary>
	/// These three flags make PlaceMawShadow, PlaceSmog and StartLightning take effect only on
	/// their first call.
	/// </summary>
	bool mawShadowPlaced;
	bool smogPlaced;
	bool lightningStarted;

	/// <summary>
	/// Set by CallApoc and never cleared in this class.
	/// </summary>
	public bool apocTriggered;

	/// <summary>
	/// Sum of matchScore[1] to matchScore[4], written by EndEndurance when the endurance run ends.
	/// </summary>
	public int finalEnduranceScore;

	void Awake() {
		// Registration must happen in Awake so other objects can reach this manager through the
		// singleton from their own Start methods.
		SkullptorScript.theSkullptor.levelManager = this;
		SkullptorScript.theSkullptor.sceneIsMenu = false;
		levelMap = GetComponent<ColliderMapScript>();
		// The loading screen is created fully opaque and the flag is set to match. A later
		// ScreenOff call is what reveals the level.
		currLoadingScreen = Instantiate(loadingScreen, Vector3.zero, Quaternion.identity);
		loadinScreenOn = true;
		if (!cinematic) {
			if (SkullptorScript.theSkullptor.musicEnabled) {
				SkullptorScript.theSkullptor.StartPlaylist(SkullptorScript.theSkullptor.currWorld);
			}
			if (SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_OPEN) {
				StartCoroutine(LevelNameProcess());
			}
		} else {
			SkullptorScript.theSkullptor.StartMenu();
		}
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY ||
		   SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_TUTORIAL) {
			// Party and tutorial matches enable joining mid-level everywhere except the champion
			// scenes. There the component keeps whatever enabled state it already had; every other
			// match type disables it.
			if (SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_DEEPWOOD &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_DESERT &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_GHOSTLANDS &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_PAINFOREST &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_SLATE &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_SKY &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_FACTORY &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_MAW &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_RAND &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_URBAN) {
				GetComponent<PartyJoinScript>().enabled = true;
			}
		} else {
			GetComponent<PartyJoinScript>().enabled = false;
		}
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA) {
			UpdateChallengeLevel();
		}
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_KILLCOUNT ||
		   SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY ||
		   SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_SURVIVAL) {
			// Pups are activated for kill-count, party and survival matches, again excluding the
			// champion scenes.
			if (SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_DEEPWOOD &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_DESERT &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_GHOSTLANDS &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_PAINFOREST &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_SLATE &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_SKY &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_FACTORY &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_MAW &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_RAND &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_URBAN) {
				SkullptorScript.theSkullptor.ActivatePups();
			}
		}
		if (SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_OPEN) {
			StartCoroutine(FixPoints());
		}
		// Reads the local clock. Inside this fixed calendar window, bats fly in every level that
		// gets this far, not only in the ones that call StartLightning.
		if ((DateTime.Now.Month == 10 && DateTime.Now.Day == 31)  || (DateTime.Now.Month == 11 && DateTime.Now.Day == 1 && DateTime.Now.Hour < 7)) {
			StartCoroutine(BatLoop());
		}
	}

	/// <summary>
	/// Any harm to a minion reported during the level rules out the masterkill achievement for the
	/// rest of it.
	/// </summary>
	public void ReportMinionHarm() {
		masterkillValid = false;
	}

	/// <summary>
	/// Waits 0.25 seconds of real time, and longer if the control list is showing. It then types
	/// the level's name from levelNames (indexed by build index), holds it, fades it out and
	/// destroys it. Unscaled time keeps the sequence running while the game is paused.
	/// </summary>
	IEnumerator LevelNameProcess() {
		float timer = 0;
		while (timer < 0.25f) {
			timer += Time.unscaledDeltaTime;
			yield return null;
		}
		while (SkullptorScript.theSkullptor.controlListIsUp) {
			yield return null;
		}
		// Shifts the text left by a quarter unit per character to roughly center it. A
		// 12-character name starts at x = -3.
		float nameXDist = (SkullptorScript.theSkullptor.levelNames[SceneManager.GetActiveScene().buildIndex].Length / 4f);
		// The instance replaces the prefab reference in this field. From here on levelNamer refers
		// to the spawned object that is faded and destroyed below.
		levelNamer = Instantiate(levelNamer, new Vector3(-nameXDist, 0, 0), Quaternion.identity);
		levelNamer.transform.GetComponent<DynamicTextScript>().ToWrite(SkullptorScript.theSkullptor.levelNames[SceneManager.GetActiveScene().buildIndex]);

		while (levelNamer.transform.GetComponent<DynamicTextScript>().typing) {
			yield return null;
		}
		// The child renderers are gathered only after typing has finished, so the fade covers
		// every child that exists at that point.
		SpriteRenderer[] childRends = new SpriteRenderer[levelNamer.transform.childCount];
		for (int c = 0; c < childRends.Length; c++) {
			childRends[c] = levelNamer.transform.GetChild(c).GetComponent<SpriteRenderer>();
		}
		timer = 0;
		while (timer < nameTime) {
			timer += Time.unscaledDeltaTime;
			yield return null;
		}
		timer = 0;
		while (timer < nameTime) {
			foreach (SpriteRenderer rend in childRends) {
				rend.color = Vector4.Lerp(Color.white, new Color(1, 1, 1, 0), timer / nameTime);
			}
			timer += Time.unscaledDeltaTime;
			yield return null;
		}
		Destroy(levelNamer);
	}

	/// <summary>
	/// Both named fades are stopped first so two fades never fight over the same alpha. The string
	/// overloads are used because StopCoroutine by name only stops coroutines that were started by
	/// name.
	/// </summary>
	public void ScreenOff() {
		StopCoroutine("FadeOutScreen");
		StopCoroutine("FadeInScreen");
		StartCoroutine("FadeOutScreen");
	}

	public void ScreenOn() {
		StopCoroutine("FadeInScreen");
		StopCoroutine("FadeOutScreen");
		StartCoroutine("FadeInScreen");
	}

	IEnumerator FadeOutScreen() {
		float timer = 0;
		SpriteRenderer screenRend = currLoadingScreen.GetComponent<SpriteRenderer>();
		while (timer < fadeTime) {
			// Alpha goes from 1 to 0 over fadeTime. At half of 0.5 seconds the screen is at alpha
			// 0.5.
			screenRend.color = Vector4.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), timer / fadeTime);
			timer += Time.unscaledDeltaTime;
			yield return null;
		}
		// Snaps to fully clear, because the loop exits on the last frame before timer reaches
		// fadeTime.
		screenRend.color = new Vector4(1, 1, 1, 0);
		loadinScreenOn = false;
	}

	IEnumerator FadeInScreen() {
		float timer = 0;
		SpriteRenderer screenRend = currLoadingScreen.GetComponent<SpriteRenderer>();
		while (timer < fadeTime) {
			screenRend.color = Vector4.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), timer / fadeTime);
			timer += Time.unscaledDeltaTime;
			yield return null;
		}
		// Mirrors FadeOutScreen: it snaps to opaque after the loop and only then reports the
		// screen as on.
		screenRend.color = Color.white;
		loadinScreenOn = true;
	}

	/// <summary>
	/// Reports one boss down. When the count is used up, it kills every listed enemy that still
	/// exists, passing fixed arguments to DeathNow.
	/// </summary>
	public void KillAllMinions() {
		bossCount -= 1;
		if (bossCount <= 0 && ! killTriggered) {
			killTriggered = true;
			foreach (SteadyBeetCon bee in allEnemies) {
				if (bee != null) {
					bee.DeathNow(false, true, 1);
				}
			}
			// The hunters still hidden are not in allEnemies: they come off the count once, with
			// the wipe.
			SkullptorScript.theSkullptor.enemyAmount -= hiddenHunters;
		}
	}

	/// <summary>
	/// Maps arena scenes to challengeLevel by their numeric suffix: suffix 1 gives 0, and so on up
	/// to suffix 8 giving 7, in every world. Any other scene only logs a message and leaves
	/// challengeLevel as it was.
	/// </summary>
	void UpdateChallengeLevel() {
		switch (SceneManager.GetActiveScene().buildIndex) {
		case SkullptorScript.SCENE_ARENA_JUNGLE_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;
		case SkullptorScript.SCENE_ARENA_DEEPWOOD_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;
		case SkullptorScript.SCENE_ARENA_GHOSTLANDS_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;
		case SkullptorScript.SCENE_ARENA_URBAN_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;
		case SkullptorScript.SCENE_ARENA_DESERT_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;
		case SkullptorScript.SCENE_ARENA_SLATE_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;
		case SkullptorScript.SCENE_ARENA_SKY_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;
		case SkullptorScript.SCENE_ARENA_MAW_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;
		case SkullptorScript.SCENE_ARENA_FACTORY_1:
			SkullptorScript.theSkullptor.challengeLevel = 0;
			break;

		case SkullptorScript.SCENE_ARENA_JUNGLE_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;
		case SkullptorScript.SCENE_ARENA_DEEPWOOD_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;
		case SkullptorScript.SCENE_ARENA_GHOSTLANDS_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;
		case SkullptorScript.SCENE_ARENA_URBAN_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;
		case SkullptorScript.SCENE_ARENA_DESERT_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;
		case SkullptorScript.SCENE_ARENA_SLATE_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;
		case SkullptorScript.SCENE_ARENA_SKY_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;
		case SkullptorScript.SCENE_ARENA_MAW_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;
		case SkullptorScript.SCENE_ARENA_FACTORY_2:
			SkullptorScript.theSkullptor.challengeLevel = 1;
			break;

		case SkullptorScript.SCENE_ARENA_JUNGLE_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;
		case SkullptorScript.SCENE_ARENA_DEEPWOOD_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;
		case SkullptorScript.SCENE_ARENA_GHOSTLANDS_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;
		case SkullptorScript.SCENE_ARENA_URBAN_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;
		case SkullptorScript.SCENE_ARENA_DESERT_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;
		case SkullptorScript.SCENE_ARENA_SLATE_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;
		case SkullptorScript.SCENE_ARENA_SKY_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;
		case SkullptorScript.SCENE_ARENA_MAW_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;
		case SkullptorScript.SCENE_ARENA_FACTORY_3:
			SkullptorScript.theSkullptor.challengeLevel = 2;
			break;

		case SkullptorScript.SCENE_ARENA_JUNGLE_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;
		case SkullptorScript.SCENE_ARENA_DEEPWOOD_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;
		case SkullptorScript.SCENE_ARENA_GHOSTLANDS_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;
		case SkullptorScript.SCENE_ARENA_URBAN_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;
		case SkullptorScript.SCENE_ARENA_DESERT_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;
		case SkullptorScript.SCENE_ARENA_SLATE_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;
		case SkullptorScript.SCENE_ARENA_SKY_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;
		case SkullptorScript.SCENE_ARENA_MAW_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;
		case SkullptorScript.SCENE_ARENA_FACTORY_4:
			SkullptorScript.theSkullptor.challengeLevel = 3;
			break;

		case SkullptorScript.SCENE_ARENA_JUNGLE_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;
		case SkullptorScript.SCENE_ARENA_DEEPWOOD_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;
		case SkullptorScript.SCENE_ARENA_GHOSTLANDS_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;
		case SkullptorScript.SCENE_ARENA_URBAN_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;
		case SkullptorScript.SCENE_ARENA_DESERT_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;
		case SkullptorScript.SCENE_ARENA_SLATE_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;
		case SkullptorScript.SCENE_ARENA_SKY_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;
		case SkullptorScript.SCENE_ARENA_MAW_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;
		case SkullptorScript.SCENE_ARENA_FACTORY_5:
			SkullptorScript.theSkullptor.challengeLevel = 4;
			break;

		case SkullptorScript.SCENE_ARENA_JUNGLE_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;
		case SkullptorScript.SCENE_ARENA_DEEPWOOD_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;
		case SkullptorScript.SCENE_ARENA_GHOSTLANDS_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;
		case SkullptorScript.SCENE_ARENA_URBAN_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;
		case SkullptorScript.SCENE_ARENA_DESERT_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;
		case SkullptorScript.SCENE_ARENA_SLATE_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;
		case SkullptorScript.SCENE_ARENA_SKY_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;
		case SkullptorScript.SCENE_ARENA_MAW_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;
		case SkullptorScript.SCENE_ARENA_FACTORY_6:
			SkullptorScript.theSkullptor.challengeLevel = 5;
			break;

		case SkullptorScript.SCENE_ARENA_JUNGLE_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;
		case SkullptorScript.SCENE_ARENA_DEEPWOOD_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;
		case SkullptorScript.SCENE_ARENA_GHOSTLANDS_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;
		case SkullptorScript.SCENE_ARENA_URBAN_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;
		case SkullptorScript.SCENE_ARENA_DESERT_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;
		case SkullptorScript.SCENE_ARENA_SLATE_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;
		case SkullptorScript.SCENE_ARENA_SKY_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;
		case SkullptorScript.SCENE_ARENA_MAW_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;
		case SkullptorScript.SCENE_ARENA_FACTORY_7:
			SkullptorScript.theSkullptor.challengeLevel = 6;
			break;

		case SkullptorScript.SCENE_ARENA_JUNGLE_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		case SkullptorScript.SCENE_ARENA_DEEPWOOD_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		case SkullptorScript.SCENE_ARENA_GHOSTLANDS_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		case SkullptorScript.SCENE_ARENA_URBAN_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		case SkullptorScript.SCENE_ARENA_DESERT_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		case SkullptorScript.SCENE_ARENA_SLATE_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		case SkullptorScript.SCENE_ARENA_SKY_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		case SkullptorScript.SCENE_ARENA_MAW_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		case SkullptorScript.SCENE_ARENA_FACTORY_8:
			SkullptorScript.theSkullptor.challengeLevel = 7;
			break;
		default:
			Debug.Log("LEVEL NOT UPDATED FOR RECORDS");
			break;
		}
	}

	/// <summary>
	/// Needs the camera, which may not exist yet during Awake, so it waits for theCamera first. It
	/// then sets up the on-screen clock and prepares the move points.
	/// </summary>
	IEnumerator FixPoints() {
		while (SkullptorScript.theSkullptor.theCamera == null) {
			yield return null;
		}
		bool timerActivated = false;
		// Timed matches and every frenzy match show the running timer, except in the champion
		// scenes.
		if (SkullptorScript.theSkullptor.timerActive || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) {
			if (SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_RAND &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_URBAN &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_SLATE &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_PAINFOREST &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_GHOSTLANDS &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_DESERT &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_SKY &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_FACTORY &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_MAW &&
			    SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_DEEPWOOD) {
				SkullptorScript.theSkullptor.theCamera.ActivateTimer();
				timerActivated = true;
			}
		}
		// When no timer was started, ultra mode still shows the accumulated totalTime.
		if (!timerActivated && SkullptorScript.theSkullptor.ultraMode) {
			SkullptorScript.theSkullptor.theCamera.DisplayTime(SkullptorScript.theSkullptor.totalTime);
		}
		// Marker sprites are removed so they are invisible in play. Each point takes the camera's
		// depth, so moving the camera there later does not change its z.
		foreach (Transform point in movePoints) {
			Destroy(point.GetComponent<SpriteRenderer>());
			point.position = new Vector3(point.position.x, point.position.y, SkullptorScript.theSkullptor.theCamera.transform.position.z);
		}
	}

	/// <summary>
	/// Cinematic scenes never spawn players or start any of the per-mode polling.
	/// </summary>
	void Start () {
		if (!cinematic) {
			StartCoroutine(WaitToSpawn());
		}
	}

	/// <summary>
	/// Players spawn only after the collider map reports ready. Checks are scheduled only after
	/// levelStarted, so no end condition is tested during the intro.
	/// </summary>
	IEnumerator WaitToSpawn() {
		while (!levelMap.ready) {
			yield return null;
		}
		SkullptorScript.theSkullptor.SpawnPlayers();
		StartCoroutine(WaitToStart());
	}

	IEnumerator WaitToStart() {
		while (!SkullptorScript.theSkullptor.levelStarted) {
			yield return null;
		}
		// With a single move point the camera stays put and the cycle is never started.
		if (movePoints.Length > 1) {
			StartCoroutine(CameraMovementTimer());
		}
		// Tutorial and party levels never end from all players dying.
		if (!tutorialLevel && SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_PARTY) {
			InvokeRepeating("PlayerLifeCheck", 0.5f, 0.5f);
		}
		// At most one end-condition poll runs: arena takes priority over frenzy, and frenzy over
		// the multiplayer check. Every poll first fires 0.5 seconds in and then repeats every 0.5
		// seconds.
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA) {
			InvokeRepeating("ArenaCheck", 0.5f, 0.5f);
		} else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) {
			InvokeRepeating("EnduranceCheck", 0.5f, 0.5f);
		} else if (multiplayerLevel) {
			InvokeRepeating("MultiplayerCheck", 0.5f, 0.5f);
		}
	}

	void Update () {
		if (! SkullptorScript.theSkullptor.levelEnded) {
			// Scans the four player slots while the level is running. A slot with no fighter, a
			// non-human or inactive slot, or any slot while time is slowed can still open the
			// pause menu. The player number passed here is the slot index plus one.
			for (int c = 0; c < 4; c++) {
				if ((SkullptorScript.theSkullptor.pBrain[c] == null ||
				     Time.timeScale < 1 ||
				     ! SkullptorScript.theSkullptor.pHuman[c] ||
				     ! SkullptorScript.theSkullptor.pActive[c]) && 
				    ReInput.players.GetPlayer(c).GetButtonDown(SkullptorScript.ACTION_FIGHT_PAUSE)) {
					if (! SkullptorScript.theSkullptor.champScreen){
						Debug.Log("Dead Pause");
						StartCoroutine(SkullptorScript.theSkullptor.PauseGame(ReInput.players.GetPlayer(c), c+1));
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs one leg of the camera loop and then restarts itself. It waits for any move in progress
	/// to finish, waits at the current point, then advances. With 3 points the order is 0, 1, 2, 0,
	/// and so on.
	/// </summary>
	IEnumerator CameraMovementTimer() {
		while (SkullptorScript.theSkullptor.theCamera.cameraMoving) {
			yield return null;
		}
		yield return new WaitForSeconds(pauseTimes[currentCamPoint]);
		currentCamPoint += 1;
		// Wraps back to the first point after the last one.
		if (currentCamPoint >= movePoints.Length) {
			currentCamPoint = 0;
		}
		// The move takes the time stored for the destination point, not for the point being left.
		SkullptorScript.theSkullptor.theCamera.CameraManager(movePoints[currentCamPoint].position, moveTimes[currentCamPoint]);
		StartCoroutine(CameraMovementTimer());
	}

	/// <summary>
	/// Only ends the game after levelStarted is set. Once it fires it cancels itself and the arena
	/// and multiplayer checks.
	/// </summary>
	void PlayerLifeCheck() {
		if (SkullptorScript.theSkullptor.livingPlayers <= 0 && SkullptorScript.theSkullptor.levelStarted) {
			SkullptorScript.theSkullptor.GameOver();
			CancelInvoke("PlayerLifeCheck");
			CancelInvoke("MultiplayerCheck");
			CancelInvoke("ArenaCheck");
		}
	}

	public void PlaceMawShadow() {
		if (! mawShadowPlaced) {
			mawShadowPlaced = true;
			Instantiate(mawShadow, Vector3.zero, Quaternion.identity);
			// The worm loop started here has no stop condition and keeps spawning until this
			// object is destroyed.
			StartCoroutine(SpawnMaWorms());
		}
	}

	/// <summary>
	/// After 8 to 30 seconds, a worm enters 3 units left of the camera's left limit, at a height
	/// kept 2 units inside the vertical limits. Its speed is scaled by 0.9 to 1.1, and then the
	/// next wait begins.
	/// </summary>
	IEnumerator SpawnMaWorms() {
		yield return new WaitForSeconds(UnityEngine.Random.Range(8f,30f));
		GameObject newWorm = Instantiate(maWorms, new Vector3(SkullptorScript.theSkullptor.theCamera.limitLeft - 3f, 
			                     UnityEngine.Random.Range(SkullptorScript.theSkullptor.theCamera.limitDown + 2f, SkullptorScript.theSkullptor.theCamera.limitUp - 2f), 0), Quaternion.identity);
		newWorm.GetComponent<MindlessMoverScript>().xSpeed *= UnityEngine.Random.Range(0.9f, 1.1f);
		StartCoroutine(SpawnMaWorms());
	}

	public void PlaceSmog() {
		if (! smogPlaced) {
			smogPlaced = true;
			// The smog is placed once, 5 units below the origin.
			Instantiate(crashSmog, Vector3.zero + new Vector3(0, -5, 0), Quaternion.identity);
		}
	}

	public void StartLightning() {
		if (! lightningStarted) {
			lightningStarted = true;
			StartCoroutine(FlashLightning());
			// If the calendar check in Awake has already started a bat loop, this adds a second,
			// independent one.
			StartCoroutine(BatLoop());
		}
	}


	IEnumerator BatLoop() {
		// The integer Random.Range excludes its upper bound, so the side test below picks 0 or 1,
		// each with even odds.
		yield return new WaitForSeconds(UnityEngine.Random.Range(4.5f, 13f));
		float batX = SkullptorScript.theSkullptor.theCamera.limitLeft - 3f;
		if (UnityEngine.Random.Range(0, 2) > 0) {
			batX = SkullptorScript.theSkullptor.theCamera.limitRight + 3f;
		}
		GameObject newBat = Instantiate(bat, new Vector3(batX,
			UnityEngine.Random.Range(SkullptorScript.theSkullptor.theCamera.limitDown, SkullptorScript.theSkullptor.theCamera.limitUp), 0), Quaternion.identity);
		// The flip is keyed on batX > 0. It therefore matches the right-side choice only while
		// limitRight + 3 is positive and limitLeft - 3 is not.
		if (batX > 0) {
			newBat.GetComponent<MindlessMoverScript>().xSpeed *= -1;
		}
		StartCoroutine(BatLoop());
	}

	/// <summary>
	/// Every 2 to 6 seconds this picks flashType 0 to 3. Type 0 does nothing, type 1 gives one far
	/// flash, type 2 gives a double far flash followed by another after 0.5 to 1 second, and type 3
	/// gives one near flash.
	/// </summary>
	IEnumerator FlashLightning() {
		float flashType;
		int pointFlashAmount;
		yield return new WaitForSeconds(UnityEngine.Random.Range(2f,6f));
		flashType = UnityEngine.Random.Range(0,4);
		if (flashType == 1) {
			Instantiate(farLightning);
			// The range can start negative, so the loop often runs zero times. Range(-5, 5) gives
			// -5 to 4, so ghosts appear in only 4 of 10 outcomes, between 1 and 4 of them.
			for (pointFlashAmount = UnityEngine.Random.Range(-5, 5); pointFlashAmount > 0; pointFlashAmount--) {
				GhostPoint();
			}
		} else if (flashType ==2) {
			Instantiate(farLightning);
			Instantiate(farLightning);
			for (pointFlashAmount = UnityEngine.Random.Range(-5, 3); pointFlashAmount > 0; pointFlashAmount--) {
				GhostPoint();
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f,1f));
			Instantiate(farLightning);
			for (pointFlashAmount = UnityEngine.Random.Range(-4, 5); pointFlashAmount > 0; pointFlashAmount--) {
				GhostPoint();
			}
		} else if (flashType == 3) {
			Instantiate(nearLightning);
			for (pointFlashAmount = UnityEngine.Random.Range(-2, 7); pointFlashAmount > 0; pointFlashAmount--) {
				GhostPoint();
			}
		}
		StartCoroutine(FlashLightning());
	}
		

	/// <summary>
	/// Places one ghost uniformly in a 20 by 20 square around the origin. It is parented to this
	/// object, so it goes away with the level.
	/// </summary>
	void GhostPoint() {
		float flashXCenter = UnityEngine.Random.Range(-10f,10);
		float flashYCenter = UnityEngine.Random.Range(-10f,10);
		Vector2 ghostCenter = new Vector2(flashXCenter, flashYCenter);
		Instantiate(ghostlandsGhost, ghostCenter, Quaternion.identity).transform.parent = transform;
	}

	/// <summary>
	/// Survival ends when one or no players remain, and every fighter still alive gets a point. If
	/// the last players died together, nobody scores, but the transition still runs as if a winner
	/// was found.
	/// </summary>
	void MultiplayerCheck() {
		if (! matchDecided) {
			if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_SURVIVAL) {
				if (SkullptorScript.theSkullptor.livingPlayers <= 1) {
					foreach (SteadyBeetCon bee in SkullptorScript.theSkullptor.pBrain) {
						if (bee != null) {
							if (! bee.amDead) {
								SkullptorScript.theSkullptor.AdjustPlayerScore(bee.playerNumber, 1);
								SkullptorScript.theSkullptor.WinnerSpotlight(bee.playerNumber);
							}
						}
					}
					StartCoroutine(MPVictoryTransition(true));
					CancelInvoke("PlayerLifeCheck");
					CancelInvoke("MultiplayerCheck");
				}
			} else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY ||
			          SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_KILLCOUNT) {
				bool matchOver = false;
				foreach (SteadyBeetCon bee in SkullptorScript.theSkullptor.pBrain) {
					if (bee != null) {
						if (SkullptorScript.theSkullptor.matchScore[bee.playerNumber] >= SkullptorScript.theSkullptor.matchCap) {
							SkullptorScript.theSkullptor.AdjustPlayerScore(bee.playerNumber, 1);
							SkullptorScript.theSkullptor.WinnerSpotlight(bee.playerNumber);
							matchOver = true;
						}
					}
				}
				if (matchOver) {
					// MPVictoryTransition sets matchDecided and cancels this check, so the win is
					// counted only once.
					StartCoroutine(MPVictoryTransition(true));
				}
			}
		}
	}

	/// <summary>
	/// In frenzy, running out of time starts the apocalypse instead of ending the match. In other
	/// modes the match ends here.
	/// </summary>
	public void EndTime() {
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) {
			CallApoc();
		} else {
			matchDecided = true;
			bool foundWinner = false;
			SkullptorScript.theSkullptor.CallTimeUp();
			// A winner needs a strictly higher score than every other slot in matchScore[1] to
			// matchScore[4]. Scores 4, 3, 1, 0 give player 1 the win. With 3, 3, 1, 0 nobody wins,
			// and the draw banner is shown instead.
			for (int c = 1; c < 5; c++) {
				bool isWinner = true;
				for (int b = 1; b < 5; b++) {
					if (c != b) {
						if (SkullptorScript.theSkullptor.matchScore[c] <= SkullptorScript.theSkullptor.matchScore[b]) {
							isWinner = false;
							break;
						}
					}
				}
				if (isWinner) {
					foundWinner = true;
					MatchPoint(c);
					StartCoroutine(MPVictoryTransition(true));
					break;
				}
			}
			if (!foundWinner) {
				StartCoroutine(MPVictoryTransition(false));
			}
		}
	}

	void MatchPoint(int playerNumber) {
		SkullptorScript.theSkullptor.AdjustPlayerScore(playerNumber, 1);
		SkullptorScript.theSkullptor.WinnerSpotlight(playerNumber);
	}

	/// <summary>
	/// Setting levelEnded also stops the pause polling in Update. Waiting fadeTime after ScreenOn
	/// lets the loading screen become opaque before the score scene loads.
	/// </summary>
	IEnumerator MPVictoryTransition(bool winnerFound) {
		SkullptorScript.theSkullptor.levelEnded = true;
		matchDecided = true;
		CancelInvoke("MultiplayerCheck");
		yield return new WaitForSeconds(1.5f);
		if (! winnerFound) {
			// Winner value 5 selects the banner state used when no single winner was found. It
			// gets an extra 1.5 seconds on screen.
			SkullptorScript.theSkullptor.activeWinBanner.GetComponent<Animator>().SetInteger("Winner", 5);
			SkullptorScript.theSkullptor.activeWinBanner.GetComponent<UISliderScript>().CallSlideIn(Vector3.zero, true);
			yield return new WaitForSeconds(1.5f);
		}
		ScreenOn();
		yield return new WaitForSeconds(fadeTime);
		SkullptorScript.theSkullptor.MPSetNextLevel();
		SkullptorScript.theSkullptor.Victory(SkullptorScript.SCENE_MP_SCORE);

	}

	void ArenaCheck() {
		// The loadingNewScene guard stops an arena win from being raised while a scene change is
		// already under way.
		if (SkullptorScript.theSkullptor.enemyAmount <= 0 && ! SkullptorScript.theSkullptor.loadingNewScene) {
			CancelInvoke("ArenaCheck");
			StartCoroutine(ArenaVictoryFollowthrough());
		}
	}

	public void CallCrystal() {
		StartCoroutine(SpawnEnduranceCrystal());
	}

	/// <summary>
	/// Draws spawn points without replacement so crystals cycle through every point. If
	/// allEndCrysSpawns is empty, nothing spawns. The crystal appears 2 seconds after the draw.
	/// </summary>
	IEnumerator SpawnEnduranceCrystal() {
		if (unusedEndCrystalSpawns.Count == 0) {
			unusedEndCrystalSpawns.AddRange(allEndCrysSpawns);
			if (unusedEndCrystalSpawns.Count == 0) {
				yield break;
			}
		}
		int newUnusedCrystalIndex = UnityEngine.Random.Range(0, unusedEndCrystalSpawns.Count);
		Vector3 chosenPoint = unusedEndCrystalSpawns[newUnusedCrystalIndex];
		// When the pick empties the bag, it is refilled with every other point first, so the same
		// point never comes up twice in a row. With A, B and C, a draw sequence of A then C leaves
		// B; drawing B refills with A and C.
		if (unusedEndCrystalSpawns.Count == 1) {
			foreach (Vector3 spot in allEndCrysSpawns) {
				if (spot != chosenPoint) {
					unusedEndCrystalSpawns.Add(spot);
				}
			}
		}
		// The additions above only append to the end, so the chosen index still points at the
		// chosen spot when it is removed here.
		unusedEndCrystalSpawns.RemoveAt(newUnusedCrystalIndex);
		yield return new WaitForSeconds(2f);
		Instantiate(enduranceCrystal, chosenPoint, Quaternion.identity);
	}

	public void CallApoc() {
		apocTriggered = true;
		StartCoroutine(EnduranceApocalypse());
	}

	/// <summary>
	/// Each round drops a bomb on player slots 0 to 3, one every 0.5 seconds, so a round lasts 2
	/// seconds. The fuse then shrinks, and the loop only stops when this object is destroyed.
	/// </summary>
	public IEnumerator EnduranceApocalypse() {
		yield return new WaitForSeconds(0.5f);
		ApocBomb(0);
		yield return new WaitForSeconds(0.5f);
		ApocBomb(1);
		yield return new WaitForSeconds(0.5f);
		ApocBomb(2);
		yield return new WaitForSeconds(0.5f);
		ApocBomb(3);
		// Starting at 1, the fuse is about 0.25 after 27 rounds, and on the 28th it is clamped to
		// the 0.25 floor.
		if (apocFuse > minimumApocFuse) {
			apocFuse *= 0.95f;
			if (apocFuse < minimumApocFuse) {
				apocFuse = minimumApocFuse;
			}
		}
		StartCoroutine(EnduranceApocalypse());
	}

	void ApocBomb(int playerNum) {
		// Empty slots are skipped, but their half-second wait still counts, so the round length
		// does not depend on how many players there are.
		if (SkullptorScript.theSkullptor.pBrain[playerNum] != null) {
			GameObject newBomb = Instantiate(timeBomb, SkullptorScript.theSkullptor.pBrain[playerNum].transform.position, Quaternion.identity);
			newBomb.GetComponent<TimeBombScript>().apocMode = true;
			newBomb.GetComponent<TimeBombScript>().fuse = apocFuse;
		}
	}

	void EnduranceCheck() {
		if (SkullptorScript.theSkullptor.livingPlayers <= 0) {
			CancelInvoke("EnduranceCheck");
			StartCoroutine(EndEndurance());
		}
	}

	IEnumerator EndEndurance() {
		// The total of slots 1 to 4 is stored before the pause opens, so anything read from the
		// progress pause sees the final sum.
		finalEnduranceScore = 0;
		for (int c = 1; c < 5; c++) {
			finalEnduranceScore += SkullptorScript.theSkullptor.matchScore[c];
		}
		SkullptorScript.theSkullptor.levelEnded = true;
		SkullptorScript.theSkullptor.MultiWinner();
		yield return new WaitForSeconds(1.5f);
		// The pause is opened for the first active slot, falling back to slot 0 if none are
		// active.
		int humanID = 0;
		for (int c = 0; c < 4; c++) {
			if (SkullptorScript.theSkullptor.pActive[c]) {
				humanID = c;
				break;
			}
		}
		SkullptorScript.theSkullptor.CleanUpWinBanner();
		SkullptorScript.theSkullptor.progPause = true;
		SkullptorScript.theSkullptor.openControlPause = true;
		StartCoroutine(SkullptorScript.theSkullptor.PauseGame(ReInput.players.GetPlayer(humanID), humanID));
	}


	IEnumerator ArenaVictoryFollowthrough() {
		Debug.Log("Arena victory called.");
		// The achievement is saved immediately, only on SCENE_ARENA_SLATE_8, only the first time,
		// and only if no minion harm was reported this level.
		if (SceneManager.GetActiveScene().buildIndex == SkullptorScript.SCENE_ARENA_SLATE_8 && !SkullptorScript.theSkullptor.achSenseiFirst && masterkillValid) {
			SkullptorScript.theSkullptor.achSenseiFirst = true;
			SkullptorScript.theSkullptor.SaveData();
		}

		SteadyBeetCon localWinner = null;
		SkullptorScript.theSkullptor.levelEnded = true;
		matchDecided = true;
		//Indicate winner(s)
		foreach (SteadyBeetCon bee in SkullptorScript.theSkullptor.pBrain) {
			if (bee != null) {
				if (localWinner == null) {
					localWinner = bee;
				} else {
					localWinner = null;
					break;
				}
			}
		}
		if (localWinner == null) {
			SkullptorScript.theSkullptor.MultiWinner();
		} else {
			SkullptorScript.theSkullptor.WinnerSpotlight(localWinner.playerNumber);
		}
		yield return new WaitForSeconds(1.5f);
		CancelInvoke("PlayerLifeCheck");
		CancelInvoke("ArenaCheck");
		// Ultra mode goes straight on to nextLevel. Otherwise the progress pause opens for the
		// first active slot, as in EndEndurance.
		if (SkullptorScript.theSkullptor.ultraMode) {
			SkullptorScript.theSkullptor.Victory(nextLevel);
		} else {
			int humanID = 0;
			for (int c = 0; c < 4; c++) {
				if (SkullptorScript.theSkullptor.pActive[c]) {
					humanID = c;
					break;
				}
			}
			SkullptorScript.theSkullptor.CleanUpWinBanner();
			SkullptorScript.theSkullptor.progPause = true;
			SkullptorScript.theSkullptor.openControlPause = true;
			StartCoroutine(SkullptorScript.theSkullptor.PauseGame(ReInput.players.GetPlayer(humanID), humanID));
		}
	}
}
