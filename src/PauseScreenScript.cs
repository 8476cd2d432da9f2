/*
 * Runs the in-level pause menu on top of the shared SkullptorScript singleton.
 * ActivatePauseInterface maps each code in skull.pauseButtons to its bar's selector sprite, resets
 * the highlight to index 0 and slides the bars in one by one. Update then reads menu input while
 * pause control is on and either steps the highlight or calls SelectSelection, which turns the
 * chosen code into an action. Most actions dismiss the menu, switch on the level manager's screen,
 * wait until DeactivationFollowthrough clears skull.pauseScreenActive, then load a scene. All
 * waits use unscaled delta time, so they advance even when Time.timeScale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class PauseScreenScript : MonoBehaviour {
	//Controls pausescreen
	private SkullptorScript skull;
	/// <summary>
	/// Rebuilt by SetSelectorPointers on each activation, slot for slot with skull.pauseButtons, so
	/// selectedButton indexes both arrays.
	/// </summary>
	public SpriteRenderer[] buttonSelectors;
	public SpriteRenderer pauseGrey;
	public Animator pauserID;
	/// <summary>
	/// An index into skull.pauseButtons and buttonSelectors, not a SEL_ code; ChangeSelection keeps
	/// it within 0 to length - 1.
	/// </summary>
	private int selectedButton = 1;
	/// <summary>
	/// True while a SeleCooler timer runs; Update skips the vertical axis then, so a held stick
	/// steps at most once per 0.2 s.
	/// </summary>
	private bool seleCooling;
	public float selectionCooler = 0.1f;
	/// <summary>
	/// When null, Update reads the keyboard instead of Rewired, and the who-paused bar is neither
	/// slid in nor slid out.
	/// </summary>
	public Rewired.Player pauser;
	/// <summary>
	/// Seconds waited between successive bar slides, both when summoning and when dismissing.
	/// </summary>
	private float uiSpaceTime = 0.1f;
	/// <summary>
	/// Vertical step between bars: starting at 5, five bars land at heights 5, 3, 1, -1 and -3.
	/// </summary>
	private float barDecrement = 2;
	/// <summary>
	/// True for the first 0.2 s after activation; SelectSelection ignores confirm and start presses
	/// in that window.
	/// </summary>
	private bool initDelay = true;

	//display ligatures
	public const int SEL_UNPAUSE = 0;
	/// <summary>
	/// Like SEL_UNPAUSE, these are the codes stored in skull.pauseButtons; SetSelectorPointers,
	/// CallDownBar and DismissBar each map every code to the same bar on skull.
	/// </summary>
	public const int SEL_WORLD = 1;
	public const int SEL_SETUP = 2;
	public const int SEL_CHAR = 3;
	public const int SEL_QUIT = 4;
	public const int SEL_RESTART = 5;
	public const int SEL_LEVEL = 6;
	public const int SEL_REMATCH = 7;
	public const int SEL_NEXT = 8;
	public const int SEL_DROP = 9;
	//STAT INITS ABOVE

	private bool elementsReady;

	//INIT CONTROL

	void Awake () {
		// Depends on SkullptorScript.theSkullptor already being assigned when this Awake runs;
		// every other method reads skull.
		skull = SkullptorScript.theSkullptor;
	}

	//INITS PAUSE SCREEN START IN MIDST OF LEVEL
	public void ActivatePauseInterface(){
		// Stays false until SummonPauseBars finishes, and Update leaves all Rewired input at zero
		// until then.
		elementsReady = false;
		skull.CallAPrompt ();
		skull.CallBPrompt ();
		// Set here and cleared only at the end of DeactivationFollowthrough; SelectSelection polls
		// it to know when the slide-out is done.
		skull.pauseScreenActive = true;
		pauseControlActive = true;
		StartCoroutine (InitDelay());
		// Reopens the one-shot guard in SelectSelection for this pause.
		selectionSelected =false;

		// Must run before ChangeSelection and UpdateSelection, which size their wrap and their
		// loop by buttonSelectors.Length.
		SetSelectorPointers ();

		pauseGrey.enabled = true;

		StartCoroutine (SeleCooler());

		selectedButton = 0;
		// A zero step moves nothing and plays no sound, but it still applies the wrap rule,
		// refreshes the selector sprites and starts another cooldown.
		ChangeSelection (0);
		this.GetComponent<Animator> ().SetInteger ("SelectedButton", selectedButton);
		UpdateSelection ();

		// Both animators receive the pausing player's number, so the who-paused and drop bars show
		// that player.
		skull.whoPausedBar.GetComponent<Animator> ().SetInteger ("Pauser", skull.pauserNumber);
		skull.dropBar.GetComponent<Animator> ().SetInteger ("Player", skull.pauserNumber);
		StartCoroutine (SummonPauseBars ());
	}


	/// <summary>
	/// Input stops at once; the bars and the unpause follow over the coroutine's waits, and the
	/// coroutine, started by name, ends by clearing skull.pauseScreenActive.
	/// </summary>
	public void DeactivatePauseInterface(){
		pauseControlActive = false;
		skull.progPause = false;
		StartCoroutine ("DeactivationFollowthrough");
	}
	private bool pauseControlActive;

	/// <summary>
	/// Reverses SummonPauseBars: it dismisses the prompts, slides out the who-paused bar if a
	/// player paused, then each button bar uiSpaceTime apart. timer is not reset after the bar
	/// loop, so with at least one bar the high score wait is already met, and the final hold only
	/// tops timer up to 0.5 s, about 0.4 s after the last bar's spacing.
	/// </summary>
	private IEnumerator DeactivationFollowthrough(){
		float timer = 0;

		skull.DismissAPrompt ();
		skull.DismissBPrompt ();
		if (pauser != null) {
			skull.whoPausedBar.GetComponent<UISliderScript> ().CallSlideOut (true);
			while (timer < uiSpaceTime) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}
		}

		for (int a = 0; a < skull.pauseButtons.Length; a++) {
			timer = 0;
			DismissBar (skull.pauseButtons [a]);
			while (timer < uiSpaceTime) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}
		}
		// The high score panel, if shown, is closed along with the bars and its flag cleared.
		if (SkullptorScript.theSkullptor.highscoreTabActive) {
			SkullptorScript.theSkullptor.highscoreTabActive = false;
			SkullptorScript.theSkullptor.pupupHighscore.GetComponent<UISliderScript> ().CallSlideOut (true);
			while (timer < uiSpaceTime) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}
		}
		while (timer < 0.5f) {
			timer += Time.unscaledDeltaTime;
			yield return null;
		}
		pauseGrey.enabled = false;
		// The game is unpaused only if the level had started; the grey overlay is hidden either
		// way.
		if (SkullptorScript.theSkullptor.levelStarted) {
			skull.UnPauseGame ();
		}
		// Cleared last, after the grey overlay, so code waiting on pauseScreenActive resumes only
		// once the whole slide-out has played.
		skull.pauseScreenActive = false;
	}


	/// <summary>
	/// Slides the who-paused bar to height 8 when a player paused, then each button bar from height
	/// 5 downward, waiting uiSpaceTime between bars but not after the last.
	/// </summary>
	private IEnumerator SummonPauseBars(){
		float spacer = 0;
		float barHeight = 5;
		UISliderScript lastCall = null;

		if (pauser != null) {
			skull.whoPausedBar.GetComponent<UISliderScript> ().CallSlideIn (new Vector3 (0, 8, 0),true);
			while (spacer < uiSpaceTime) {
				spacer += Time.unscaledDeltaTime;
				yield return null;
			}
		}

		for (int a = 0; a < skull.pauseButtons.Length; a++) {
			spacer = 0;
			lastCall = CallDownBar (skull.pauseButtons [a], barHeight);
			barHeight -= barDecrement;
			if (a != skull.pauseButtons.Length - 1) {
				while (spacer < uiSpaceTime) {
					spacer += Time.unscaledDeltaTime;
					yield return null;
				}
			}
		}
		// Waits until the last bar stops sliding; during progPause input opens a further 0.5 s
		// later.
		while (lastCall.sliding) {
			yield return null;
		}
		if (skull.progPause) {
			float timer = 0;
			while (timer < 0.5f) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}
		}
		// Only now does Update begin reading Rewired input.
		elementsReady = true;
	}

	/// <summary>
	/// Slot a receives the selector sprite of the bar whose code is pauseButtons[a]; a code outside
	/// SEL_UNPAUSE to SEL_DROP leaves that slot null.
	/// </summary>
	void SetSelectorPointers(){
		buttonSelectors = new SpriteRenderer[skull.pauseButtons.Length];
		for (int a = 0; a < buttonSelectors.Length; a++) {
			if (skull.pauseButtons [a] == SEL_CHAR) {
				buttonSelectors [a] = skull.setFightersBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_LEVEL) {
				buttonSelectors [a] = skull.setLevelBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_QUIT) {
				buttonSelectors [a] = skull.quitBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_RESTART) {
				buttonSelectors [a] = skull.reStartBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_SETUP) {
				buttonSelectors [a] = skull.setRulesBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_UNPAUSE) {
				buttonSelectors [a] = skull.unPauseBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_WORLD) {
				buttonSelectors [a] = skull.setWorldBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_REMATCH) {
				buttonSelectors [a] = skull.rematchBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_NEXT) {
				buttonSelectors [a] = skull.nextBar.GetComponent<UISliderScript> ().mySelector;
			} else if (skull.pauseButtons [a] == SEL_DROP) {
				buttonSelectors [a] = skull.dropBar.GetComponent<UISliderScript> ().mySelector;
			}
		}
	}

	/// <summary>
	/// Returns the slider it started, so SummonPauseBars can poll its sliding flag; bars land at x
	/// 0 and the given height.
	/// </summary>
	private UISliderScript CallDownBar(int barID, float barHeight){
		UISliderScript thisBar = null;
		if (barID == SEL_CHAR) {
			thisBar = skull.setFightersBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_LEVEL) {
			thisBar = skull.setLevelBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_QUIT) {
			thisBar = skull.quitBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_RESTART) {
			thisBar = skull.reStartBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_SETUP) {
			thisBar = skull.setRulesBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_UNPAUSE) {
			thisBar = skull.unPauseBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_WORLD) {
			thisBar = skull.setWorldBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_REMATCH) {
			thisBar = skull.rematchBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_NEXT) {
			thisBar = skull.nextBar.GetComponent<UISliderScript> ();
		} else if (barID == SEL_DROP) {
			thisBar = skull.dropBar.GetComponent<UISliderScript> ();
		}
		thisBar.CallSlideIn (new Vector3 (0, barHeight, 0),true);
		return thisBar;
	}

	/// <summary>
	/// A code with no match is skipped, so no bar slides out for it.
	/// </summary>
	private void DismissBar(int barID){
		if (barID == SEL_CHAR) {
			skull.setFightersBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_LEVEL) {
			skull.setLevelBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_QUIT) {
			skull.quitBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_RESTART) {
			skull.reStartBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_SETUP) {
			skull.setRulesBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_UNPAUSE) {
			skull.unPauseBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_WORLD) {
			skull.setWorldBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_REMATCH) {
			skull.rematchBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_NEXT) {
			skull.nextBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		} else if (barID == SEL_DROP) {
			skull.dropBar.GetComponent<UISliderScript> ().CallSlideOut (true);
		}
	}

	//INIT CONTROL AND MENU SETTINGS ABOVE
	private bool selectionSelected; 

	//UPDATE

	void Update(){
		// Runs only between ActivatePauseInterface and DeactivatePauseInterface; nothing else in
		// this class reads input.
		if (pauseControlActive) {
			//Reads inputs: handles PAUSE SCREEN
			if (pauser != null) {
				//control pause executed by player
				bool aButton = false;
				bool startPressed = false;
				bool backPressed = false;
				float vertIn=0;
				float horzIn=0;

				//4P MULTIPLAYER PAUSE:
				//provides read for ALL player inputs to the pause AFTER the level is initialized
				int pauserId = -1;
				if (elementsReady) {
					// Open control sums the axes of Rewired players 0 to 3, so opposite pushes
					// cancel: 0.5 up and 0.5 down give 0 and no step. A Start or Back press ends
					// the scan at that player, and within one player a confirm press hides a Start
					// or Back pressed in the same frame.
					if (SkullptorScript.theSkullptor.openControlPause){
						for (int a = 0; a < 4; a++) {
							vertIn += Rewired.ReInput.players.GetPlayer (a).GetAxis (SkullptorScript.ACTION_MENU_VERT);
							horzIn += Rewired.ReInput.players.GetPlayer (a).GetAxis (SkullptorScript.ACTION_MENU_HORZ);

							if (Rewired.ReInput.players.GetPlayer (a).GetButtonDown (SkullptorScript.ACTION_MENU_CONFIRM)) {
								aButton = true;
							} else if (Rewired.ReInput.players.GetPlayer (a).GetButtonDown (SkullptorScript.ACTION_MENU_START)) {
								startPressed = true;
								break;
							} else if (Rewired.ReInput.players.GetPlayer (a).GetButtonDown (SkullptorScript.ACTION_MENU_BACK)) {
								backPressed = true;
								break;
							}
						}
					}else{
						// Otherwise only the player who paused drives the menu.
						pauserId = pauser.id;
						vertIn += Rewired.ReInput.players.GetPlayer (pauserId).GetAxis (SkullptorScript.ACTION_MENU_VERT);
						horzIn += Rewired.ReInput.players.GetPlayer (pauserId).GetAxis (SkullptorScript.ACTION_MENU_HORZ);

						if (Rewired.ReInput.players.GetPlayer (pauserId).GetButtonDown (SkullptorScript.ACTION_MENU_CONFIRM)) {
							aButton = true;
						} else if (Rewired.ReInput.players.GetPlayer (pauserId).GetButtonDown (SkullptorScript.ACTION_MENU_START)) {
							startPressed = true;
						} else if (Rewired.ReInput.players.GetPlayer (pauserId).GetButtonDown (SkullptorScript.ACTION_MENU_BACK)) {
							backPressed = true;
						}
					}
				}
				if (!seleCooling) {
					// Up on the vertical axis moves back through the list and down moves forward;
					// the cooldown stops one held push from stepping every frame.
					if (vertIn > 0.3f) {
						ChangeSelection (-1);
					} else if (vertIn < -0.3f) {
						ChangeSelection (1);
					}
				}

				// Confirm wins over Start, and Start over Back. selectingPlayer takes pauser.id
				// even when another player's press was read under open control.
				if (aButton) {
					SkullptorScript.theSkullptor.selectingPlayer = pauser.id;
					StartCoroutine (SelectSelection ());
				} else if (startPressed) {
					if (!SkullptorScript.theSkullptor.champScreen) {
						// Start forces index 0, the first entry of skull.pauseButtons, whatever
						// code it holds, and is ignored on the championship screen.
						selectedButton = 0;
						StartCoroutine (SelectSelection ());
					}
				} else if (backPressed) {
					if (!SkullptorScript.theSkullptor.champScreen) {
						// Back does nothing on the championship screen or while progPause is set.
						if (!SkullptorScript.theSkullptor.progPause) {
							SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuBack);
							DeactivatePauseInterface ();
						}
					}
				}
			} else {
				//Input check directly if pause screen hasn't been paused by a player yet
				//so that the preview build has access to a pause screen as well
				if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
					// The keyboard path checks neither the cooldown nor elementsReady; GetKeyDown
					// already fires only once per press.
					ChangeSelection (1);
				} else if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
					ChangeSelection (-1);
				} else if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Return)) {
					// Keyboard confirms are attributed to player 0.
					SkullptorScript.theSkullptor.selectingPlayer = 0;
					StartCoroutine (SelectSelection ());
				}else if (Input.GetKeyDown(KeyCode.Escape)){

						SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuBack);
						// Unlike Back, Escape closes the menu without checking champScreen or
						// progPause.
						DeactivatePauseInterface ();

				}
			}
		}
	}


	//CONTROLS ABOVE

	private void ChangeSelection(int inputValue){
		// Positive input steps forward and negative input steps back, each with the move sound;
		// the result wraps both ways. With four entries, 3 + 1 gives 0 and 0 - 1 gives 3.
		StartCoroutine (SeleCooler ());
		int tempSelection = selectedButton;
		if (inputValue > 0) {
			tempSelection += 1;
			SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuMove);
		} else if (inputValue < 0) {
			tempSelection -= 1;
			SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuMove);
		}
		if (tempSelection >= buttonSelectors.Length) {
			tempSelection = 0;
		} else if (tempSelection < 0) {
			tempSelection = buttonSelectors.Length - 1;
		}
		selectedButton = tempSelection;

		UpdateSelection ();
	}
		
	/// <summary>
	/// Each call runs its own 0.2 s timer and clears seleCooling when it ends, even if a later
	/// timer is still running.
	/// </summary>
	private IEnumerator SeleCooler(){
		seleCooling = true;
		float timer =0;
		while (timer < 0.2f) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}
		seleCooling = false;
	}

	private void UpdateSelection(){
		for (int a = 0; a < buttonSelectors.Length; a++) {
			if (a == selectedButton) {
				buttonSelectors [a].enabled = true;
			} else {
				buttonSelectors [a].enabled = false;
			}
		}
	}

	/// <summary>
	/// initDelay is already true from the field initializer at the first activation; this timer
	/// sets it again and clears it 0.2 s later.
	/// </summary>
	private IEnumerator InitDelay(){
		initDelay = true;
		float timer =0;
		while (timer < 0.2f) {
			timer += Time.unscaledDeltaTime;
			yield return null;
		}
		initDelay = false;
	}


	/// <summary>
	/// Runs one action per activation: selectionSelected is set before any branch, and only
	/// ActivatePauseInterface resets it. A press during initDelay is dropped without setting the
	/// guard, so a later press still counts.
	/// </summary>
	private IEnumerator SelectSelection(){
		if (selectionSelected == false) {
			if (!initDelay) {

				//SELECTIONS FOR NORMAL PAUSE! 
				//NOT SPECIAL PAUSE
				//NOT CHAMPIONSHIP RECAP

				selectionSelected = true;
				int selection = skull.pauseButtons [selectedButton];
				if (selection == SEL_QUIT) {
					//GOES ON
					SkullptorScript.theSkullptor.ClearDeaths ();
					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
					DeactivatePauseInterface ();
					skull.levelManager.ScreenOn ();
					// Waiting for pauseScreenActive lets the slide-out finish before the scene
					// changes; the same wait follows every ScreenOn below.
					while (skull.pauseScreenActive) {
						yield return null;
					}
					SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_MAIN);
				} else if (selection == SEL_UNPAUSE) {
					//FOR BACK
					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuBack);
					DeactivatePauseInterface ();
				} else if (selection == SEL_REMATCH) {
					// Rematch clears deaths, resets scores and spawnCalls, and calls AddMPLevels
					// then MPSetNextLevel before the transition; nextMPScene is read only after
					// the wait.
					SkullptorScript.theSkullptor.ClearDeaths ();

					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
					SkullptorScript.theSkullptor.ResetScores ();
					SkullptorScript.theSkullptor.spawnCalls = 0;
					SkullptorScript.theSkullptor.AddMPLevels ();

					//SPECIAL SCENE TO HANDLE FIRST REMATCH MAP
					SkullptorScript.theSkullptor.MPSetNextLevel (); 
					DeactivatePauseInterface ();
					skull.levelManager.ScreenOn ();

					while (skull.pauseScreenActive) {//delay for transition
						yield return null;
					}
					SkullptorScript.theSkullptor.NewScene (SkullptorScript.theSkullptor.nextMPScene);
				} else if (selection == SEL_NEXT) {
					// In ultra mode the active players are recounted first; the next scene comes
					// from levelManager.nextLevel, read after the wait.
					if (skull.ultraMode) {
						skull.RecalcActivePlayers ();
					}
					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
					DeactivatePauseInterface ();
					skull.levelManager.ScreenOn ();

					while (skull.pauseScreenActive) {//delay for transition
						yield return null;
					}
					SkullptorScript.theSkullptor.NewScene (SkullptorScript.theSkullptor.levelManager.nextLevel);
				} else if (selection == SEL_DROP) {
					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuBack);
					DeactivatePauseInterface ();
					// Drop loads no scene: the menu closes and the pausing player is dropped at
					// once, without waiting for the slide-out.
					SkullptorScript.theSkullptor.DropPlayer (SkullptorScript.theSkullptor.pauserNumber);
				} else if (selection == SEL_LEVEL) {
					skull.RecalcActivePlayers ();
					SkullptorScript.theSkullptor.ClearDeaths ();
					SkullptorScript.theSkullptor.ResetScores ();
					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuBack);
					DeactivatePauseInterface ();
					skull.levelManager.ScreenOn ();
					while (skull.pauseScreenActive) {//delay for transition
						yield return null;
					}
					// Only arena and tutorial matches have a destination; any other match type
					// ends the transition without loading a scene.
					if (skull.matchType == SkullptorScript.MATCHTYPE_ARENA) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_LEVEL_SELECT);
					} else if (skull.matchType == SkullptorScript.MATCHTYPE_TUTORIAL) {
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_TUTORIAL_SELECT);
					}
				} else if (selection == SEL_RESTART) {
					skull.RecalcActivePlayers ();
					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
					SkullptorScript.theSkullptor.ResetScores ();
					DeactivatePauseInterface ();
					skull.levelManager.ScreenOn ();
					SkullptorScript.theSkullptor.ClearDeaths ();
					while (skull.pauseScreenActive) {//delay for transition
						yield return null;
					}

					// In an ultra-mode arena, the camera's timeValue and totalTime restart at 0
					// and the first arena of currWorld loads; a world not listed loads nothing.
					// Every other restart reloads the active scene by build index.
					if (skull.ultraMode && skull.matchType == SkullptorScript.MATCHTYPE_ARENA) {
						SkullptorScript.theSkullptor.theCamera.timeValue = 0;
						SkullptorScript.theSkullptor.totalTime = 0;
						if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_JUNGLE_1);
						} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_DEEPWOOD_1);
						} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_DESERT_1);
						} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_FACTORY_1);
						} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_GHOSTLANDS_1);
						} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_MAW_1);
						} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_SKY_1);
						} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_SLATE_1);
						} else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN) {
							SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_ARENA_URBAN_1);
						}
					} else {
						SkullptorScript.theSkullptor.NewScene (SceneManager.GetActiveScene ().buildIndex);
					} 
				} else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_KILLCOUNT || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_SURVIVAL || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY) {
					// Here SEL_CHAR keeps scores; the arena branch resets them.
					if (selection == SEL_CHAR) {
						//NORMAL PAUSE
						SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
						DeactivatePauseInterface ();
						skull.levelManager.ScreenOn ();
						while (skull.pauseScreenActive) {//delay for transition
							yield return null;
						}
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_MULTIPLAYER_1);
					} else if (selection == SEL_SETUP) {
						//NORMAL PAUSE
						skull.RecalcActivePlayers ();
						SkullptorScript.theSkullptor.ResetScores ();
						SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
						DeactivatePauseInterface ();
						skull.levelManager.ScreenOn ();
						while (skull.pauseScreenActive) {//delay for transition
							yield return null;
						}
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_MULTIPLAYER_2);
					} else if (selection == SEL_WORLD) {
						//NORMAL PAUSE
						skull.RecalcActivePlayers ();
						SkullptorScript.theSkullptor.ResetScores ();
						SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
						DeactivatePauseInterface ();
						skull.levelManager.ScreenOn ();
						while (skull.pauseScreenActive) {//delay for transition
							yield return null;
						}
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_MULTIPLAYER_3);
					}
				} else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) {
					// Runs for every code reaching this branch, before the selection is checked.
					SkullptorScript.theSkullptor.ClearDeaths ();
					//DUAL
					if (selection == SEL_CHAR) {
						//NORMAL PAUSE
						SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
						SkullptorScript.theSkullptor.ResetScores ();
						DeactivatePauseInterface ();
						skull.levelManager.ScreenOn ();
						while (skull.pauseScreenActive) {//delay for transition
							yield return null;
						}
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_CHALLENGE_1);
					} else if (selection == SEL_SETUP) {
						//NORMAL PAUSE
						skull.RecalcActivePlayers ();
						SkullptorScript.theSkullptor.ResetScores ();
						SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
						DeactivatePauseInterface ();
						skull.levelManager.ScreenOn ();
						while (skull.pauseScreenActive) {//delay for transition
							yield return null;
						}
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_CHALLENGE_2);
					} else if (selection == SEL_WORLD) {
						//NORMAL PAUSE
						skull.RecalcActivePlayers ();
						SkullptorScript.theSkullptor.ResetScores ();
						SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
						DeactivatePauseInterface ();
						skull.levelManager.ScreenOn ();
						while (skull.pauseScreenActive) {//delay for transition
							yield return null;
						}
						SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_CHALLENGE_3);
					}
				} else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_TUTORIAL) {
					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot (SkullptorScript.theSkullptor.sfxMenuSelect);
					DeactivatePauseInterface ();
					SkullptorScript.theSkullptor.ResetScores ();
					skull.levelManager.ScreenOn ();
					while (skull.pauseScreenActive) {//delay for transition
						yield return null;
					}
					SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_TUTORIAL_SELECT);
				}
			}
		}
	}


	//SELECTION MACHINIG ABOVE
}
