/*
 * Runs the challenge-mode world picker. Each frame it reads menu input from four Rewired players,
 * moves the selection on worldGrid, and on confirm loads a scene chosen from the match type, the
 * ultra flag and the selected world. No input is read until worldGrid reports its elements ready,
 * which ElementSecure polls for. Confirm does nothing for the first half second, until InitDelay
 * sets selOK. In ultra or frenzy modes a highscore tab is shown and refreshed every 10 ms, and it
 * follows the selection using the positions in drifterPos. Both ways out wait for
 * worldGrid.doneDismissing before they change scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class ChallengeWorldConfigScript : MonoBehaviour {

	public WorldGridScript worldGrid;
	public HighscoreTabScript scoreTab;
	/// <summary>
	/// Starts at -1, which no array index can equal, so the first UpdateScoreTab call always sees a
	/// change and fills the readout.
	/// </summary>
	private int lastWorld = -1;
	/// <summary>
	/// True for 0.2 s after a move or a press while SeleCooler runs; it blocks further grid moves
	/// but not confirm or back.
	/// </summary>
	private bool seleCooling = false;
	/// <summary>
	/// Score tab position for each world index, read with worldGrid.selectedWorld, so there must be
	/// an entry for every index the grid can select. Entry 1 is also the slide-in position used in
	/// Awake.
	/// </summary>
	private Vector3[] drifterPos;
	/// <summary>
	/// Copied from worldGrid by ElementSecure; until it is true, Update reads no player input at
	/// all.
	/// </summary>
	private bool elementsReady = false;
	/// <summary>
	/// Stops input reading once a choice is committed; Proceed clears it again when the chosen
	/// world is locked, so the player can pick another.
	/// </summary>
	private bool selectionMade = false;
	/// <summary>
	/// Set by InitDelay 0.5 s after Awake; Proceed does nothing before then.
	/// </summary>
	private bool selOK;
	/// <summary>
	/// Set once Proceed commits, so a second Proceed is ignored and the score tab stops following
	/// the selection while it slides out.
	/// </summary>
	private bool proceeding;
	/// <summary>
	/// Set by the backslash key; it lets Proceed, ArenaLevelSelect and BeginUltraArena skip the
	/// worldUnlocks check.
	/// </summary>
	private bool debugPressed = false;

	// Use this for initialization
	void Awake () {
		SkullptorScript.theSkullptor.CallAPrompt ();
		SkullptorScript.theSkullptor.CallBPrompt ();

		drifterPos = new Vector3[10];
		drifterPos [0] = new Vector3 (-9.0f, -1.0f, 0.0f);
		drifterPos [1] = new Vector3 (-9.0f, -1.0f, 0.0f);
		drifterPos [2] = new Vector3 (0.0f, -1.0f, 0.0f);
		drifterPos [3] = new Vector3 (-1.5f, 1.0f, 0.0f);
		drifterPos [4] = new Vector3 (9.0f, -1.0f, 0.0f);
		drifterPos [5] = new Vector3 (1.5f, 1.0f, 0.0f);
		drifterPos [6] = new Vector3 (1.5f, -3.5f, 0.0f);
		drifterPos [7] = new Vector3 (7.5f, -3.5f, 0.0f);
		drifterPos [8] = new Vector3 (-1.5f, -3.5f, 0.0f);
		drifterPos [9] = new Vector3 (7.5f, 1.0f, 0.0f);
		StartCoroutine (InitDelay ());

		// The score tab is only driven in ultra mode or frenzy matches; in other modes
		// UpdateScoreTab is never scheduled.
		if (SkullptorScript.theSkullptor.ultraMode || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) {
			scoreTab.GetComponent<UISliderScript> ().CallSlideIn (drifterPos [1], false);
			// Runs every 0.01 s, but UpdateScoreTab only rebuilds the readout when the selected
			// index has changed since the last call.
			InvokeRepeating ("UpdateScoreTab", 0.01f, 0.01f);
			if (SkullptorScript.theSkullptor.ultraMode) {
				scoreTab.myTitle.SetInteger ("Level", 9);
			}
		}
		// Resets party mode and recorded deaths on the shared SkullptorScript instance each time
		// this menu loads.
		SkullptorScript.theSkullptor.partyMode = false;
		SkullptorScript.theSkullptor.ClearDeaths ();

		StartCoroutine (ElementSecure ());
	}

	/// <summary>
	/// Polls once per frame until worldGrid raises its own ready flag, then mirrors it here to open
	/// input in Update.
	/// </summary>
	IEnumerator ElementSecure() {
		while (worldGrid.elementsReady == false) {
			yield return null;
		}
		elementsReady = true;
	}

	/// <summary>
	/// Arena matches show the ultra arena time tables; every other mode that reaches here (frenzy,
	/// or ultra outside arena) shows the endurance kill tables.
	/// </summary>
	private void UpdateScoreTab() {
		if (worldGrid.selectedWorld != lastWorld) {
			lastWorld = worldGrid.selectedWorld;
			if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA) {
				UltraArenaReadout ();
			} else {
				EnduranceReadout ();
			}
		}
	}

	/// <summary>
	/// Tables are indexed [world][playersActive - 1][slot 0..2], so with one player row 0 is read;
	/// playersActive must be at least 1. The three times and three player entries go to the tab
	/// together.
	/// </summary>
	private void UltraArenaReadout() {
		string[] timeStrings = new string[3] {TimeToString(SkullptorScript.theSkullptor.arenaTimesUltra[worldGrid.selectedWorld][SkullptorScript.theSkullptor.playersActive - 1][0]), TimeToString(SkullptorScript.theSkullptor.arenaTimesUltra[worldGrid.selectedWorld][SkullptorScript.theSkullptor.playersActive - 1][1]), TimeToString(SkullptorScript.theSkullptor.arenaTimesUltra[worldGrid.selectedWorld][SkullptorScript.theSkullptor.playersActive - 1][2])};
		scoreTab.UpdateReadout(timeStrings, SkullptorScript.theSkullptor.arenaPlayersUltra[worldGrid.selectedWorld][SkullptorScript.theSkullptor.playersActive - 1][0], SkullptorScript.theSkullptor.arenaPlayersUltra[worldGrid.selectedWorld][SkullptorScript.theSkullptor.playersActive - 1][1], SkullptorScript.theSkullptor.arenaPlayersUltra[worldGrid.selectedWorld][SkullptorScript.theSkullptor.playersActive - 1][2]);
	}

	/// <summary>
	/// Same three-slot layout as the arena readout, but ultraMode picks between the ultra and
	/// normal kill and player tables, and kills are formatted by KillsToString.
	/// </summary>
	private void EnduranceReadout() {
		if (SkullptorScript.theSkullptor.ultraMode) {
			string[] killStrings = new string[3] { SkullptorScript.theSkullptor.KillsToString (SkullptorScript.theSkullptor.enduranceKillsUltra [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [0]), SkullptorScript.theSkullptor.KillsToString (SkullptorScript.theSkullptor.enduranceKillsUltra [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [1]), SkullptorScript.theSkullptor.KillsToString (SkullptorScript.theSkullptor.enduranceKillsUltra [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [2]) };
			scoreTab.UpdateReadout (killStrings, SkullptorScript.theSkullptor.endurancePlayersUltra [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [0], SkullptorScript.theSkullptor.endurancePlayersUltra [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [1], SkullptorScript.theSkullptor.endurancePlayersUltra [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [2]);
		} else {
			string[] killStrings = new string[3] { SkullptorScript.theSkullptor.KillsToString (SkullptorScript.theSkullptor.enduranceKillsNormal [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [0]), SkullptorScript.theSkullptor.KillsToString (SkullptorScript.theSkullptor.enduranceKillsNormal [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [1]), SkullptorScript.theSkullptor.KillsToString (SkullptorScript.theSkullptor.enduranceKillsNormal [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [2]) };
			scoreTab.UpdateReadout (killStrings, SkullptorScript.theSkullptor.endurancePlayersNormal [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [0], SkullptorScript.theSkullptor.endurancePlayersNormal [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [1], SkullptorScript.theSkullptor.endurancePlayersNormal [worldGrid.selectedWorld] [SkullptorScript.theSkullptor.playersActive - 1] [2]);
		}
	}

	/// <summary>
	/// Rounds up to whole seconds and pads to three digits, e.g. 42.1 becomes "043"; any time of
	/// 1000 or more gives an empty string, while 999.5 rounds up to "1000".
	/// </summary>
	private string TimeToString(float timeIn) {
		string timeString = "";
		if (timeIn < 1000.0f) {
			timeString = string.Format ("{0:000}", Mathf.CeilToInt (timeIn));
		}
		return timeString;
	}

	// Use this for initialization
	void Start () {
		SkullptorScript.theSkullptor.PlaySong (SkullptorScript.SONG_PEACOCKLORDS, true);
	}
	
	// Update is called once per frame
	void Update () {
		// Axes from players 0 to 3 are summed, so any controller can steer. The loop stops at the
		// first player who presses confirm, start or back, so later players' axes are not added
		// that frame.
		bool selectionPressed = false;
		bool backoutMade = false;
		float hMove = 0.0f;
		float vMove = 0.0f;
		for (int i = 0; i < 4; i++) {
			if (elementsReady) {
				if (!selectionMade) {
					vMove = vMove + Rewired.ReInput.players.GetPlayer (i).GetAxis (SkullptorScript.ACTION_MENU_VERT);
					hMove = hMove + Rewired.ReInput.players.GetPlayer (i).GetAxis (SkullptorScript.ACTION_MENU_HORZ);
					if (Rewired.ReInput.players.GetPlayer (i).GetButtonDown (SkullptorScript.ACTION_MENU_CONFIRM) || Rewired.ReInput.players.GetPlayer (i).GetButtonDown (SkullptorScript.ACTION_MENU_START)) {
						selectionPressed = true;
						break;
					} else if (Rewired.ReInput.players.GetPlayer (i).GetButtonDown (SkullptorScript.ACTION_MENU_BACK)) {
						backoutMade = true;
						break;
					}
					// The backslash key counts as confirm and also sets debugPressed; it is tested
					// inside the loop, so it only registers while input is being read.
					if (Input.GetKeyDown(KeyCode.Backslash)) {
						selectionPressed = true;
						debugPressed = true;
						break;
					}
				}
			}
		}
		// While ulScreenUp is true, the input gathered above is dropped.
		if (!SkullptorScript.theSkullptor.ulScreenUp) {
			if (!seleCooling) {
				// Only one direction acts per frame, and horizontal is checked first, with a 0.2
				// threshold on the summed axes: two players each pushing 0.15 sum to 0.3 and
				// trigger a move. A positive vertical axis moves the grid by -1.
				if (hMove > 0.2f) {
					SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxMenuMove);
					StartCoroutine (SeleCooler ());
					worldGrid.MoveHorz (1);
					UpdateScoreTabPosition ();
				} else if (hMove < -0.2f) {
					SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxMenuMove);
					StartCoroutine (SeleCooler ());
					worldGrid.MoveHorz (-1);
					UpdateScoreTabPosition ();
				} else if (vMove > 0.2f) {
					SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxMenuMove);
					StartCoroutine (SeleCooler ());
					worldGrid.MoveVert (-1);
					UpdateScoreTabPosition ();
				} else if (vMove < -0.2f) {
					SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxMenuMove);
					StartCoroutine (SeleCooler ());
					worldGrid.MoveVert (1);
					UpdateScoreTabPosition ();
				}
			}
			// Confirm and back ignore seleCooling; once they set selectionMade, Update stops
			// reading input.
			if (selectionPressed) {
				StartCoroutine (SeleCooler ());
				StartCoroutine (Proceed ());
			} else if (backoutMade) {
				StartCoroutine (SeleCooler ());
				StartCoroutine (OptionSelect ());
			}
		}
	}

	/// <summary>
	/// Moves the tab to the drifterPos entry of the new world, only in the modes that show it and
	/// not after proceeding is set.
	/// </summary>
	private void UpdateScoreTabPosition() {
		if (SkullptorScript.theSkullptor.ultraMode || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) {
			if (!proceeding) {
				scoreTab.GetComponent<UISliderScript> ().CallReposition (drifterPos [worldGrid.selectedWorld]);;
			}
		}
	}

	/// <summary>
	/// Back path: locks input, dismisses the grid and the tab, waits for worldGrid.doneDismissing,
	/// then saves and loads the second challenge config scene. It has no selOK check.
	/// </summary>
	IEnumerator OptionSelect() {
		selectionMade = true;
		worldGrid.CallDismiss ();
		scoreTab.GetComponent<UISliderScript> ().CallSlideOut (false, true);
		SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxMenuBack);
		while (worldGrid.doneDismissing == false) {
			yield return null;
		}
		worldGrid.KillSliders ();
		SkullptorScript.theSkullptor.SaveData ();
		SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_CHALLENGE_2);
	}

	IEnumerator InitDelay() {
		yield return new WaitForSeconds (0.5f);
		selOK = true;
	}

	/// <summary>
	/// A locked world (without the debug key) plays the refusal sound and reopens input. Otherwise
	/// it dismisses the menu, waits for worldGrid.doneDismissing, stores the world in currWorld and
	/// then branches on match type.
	/// </summary>
	IEnumerator Proceed() {
		if (selOK && proceeding == false) {
			selectionMade = true;
			if (SkullptorScript.theSkullptor.worldUnlocks [worldGrid.selectedWorld] || debugPressed) {
				proceeding = true;
				scoreTab.GetComponent<UISliderScript> ().CallSlideOut (false, true);
				worldGrid.CallDismiss ();
				SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxMenuSelect);
				while (worldGrid.doneDismissing == false) {
					yield return null;
				}
				// Counting up is the default; the frenzy branch switches it off and sets a time
				// limit instead.
				SkullptorScript.theSkullptor.countUp = true;
				SkullptorScript.theSkullptor.currWorld = worldGrid.selectedWorld;
				if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA) {
					if (SkullptorScript.theSkullptor.ultraMode) {
						BeginUltraArena ();
					} else {
						ArenaLevelSelect ();
					}
				} else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) {
					SkullptorScript.theSkullptor.countUp = false;
					if (SkullptorScript.theSkullptor.ultraMode) {
						// Ultra frenzy gets 120 s, normal frenzy 180 s.
						SkullptorScript.theSkullptor.timeLimit = 120.0f;
					} else {
						SkullptorScript.theSkullptor.timeLimit = 180.0f;
					}
					// A currWorld that matches none of the worlds below loads no scene.
					worldGrid.KillSliders ();
					if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_JUNGLE);
					} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_DEEPWOOD);
					} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_URBAN);
					} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_GHOSTLANDS);
					} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_DESERT);
					} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_SLATE);
					} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_SKY);
					} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_MAW);
					} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ENDURANCE_FACTORY);
					}
				}
			} else {
				SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxCantDash);
				selectionMade = false;
			}
		}
	}

	/// <summary>
	/// Repeats the unlock test on currWorld, which Proceed set from the index it already checked,
	/// then shows the B prompt and opens arena level select.
	/// </summary>
	private void ArenaLevelSelect() {
		if (SkullptorScript.theSkullptor.worldUnlocks [SkullptorScript.theSkullptor.currWorld] || debugPressed) {
			SkullptorScript.theSkullptor.CallBPrompt ();
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_LEVEL_SELECT);
		} else {
			SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxCantDash);
		}
	}

	/// <summary>
	/// Loads the first arena of the chosen world. The first five worlds in the chain load without
	/// an unlock test; the rest are checked again against worldUnlocks or debugPressed, and any
	/// other world plays the refusal sound.
	/// </summary>
	private void BeginUltraArena() {
		if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE) {
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_JUNGLE_1);
		} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST) {
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_DEEPWOOD_1);
		} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN) {
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_URBAN_1);
		} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS) {
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_GHOSTLANDS_1);
		} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT) {
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_DESERT_1);
		} else if (SkullptorScript.theSkullptor.worldUnlocks[SkullptorScript.theSkullptor.currWorld] || debugPressed) {
			if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE) {
				SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_SLATE_1);
			} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY) {
				SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_SKY_1);
			} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW) {
				SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_MAW_1);
			} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY) {
				SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_FACTORY_1);
			} else {
				SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxCantDash);
			}
		} else {
			SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxCantDash);
		}
	}

	/// <summary>
	/// Runs can overlap: with starts at 0 s and 0.1 s, the first to finish clears the flag at 0.2
	/// s.
	/// </summary>
	IEnumerator SeleCooler () {
		seleCooling = true;
		yield return new WaitForSeconds (0.2f);
		seleCooling = false;
	}
}
