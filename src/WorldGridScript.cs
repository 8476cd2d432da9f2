/*
 * Runs a world-selection menu in one of two layouts, chosen in Awake: a grid of world thumbnails
 * picked by row and column, or a playlist mode where columns pick a world and rows pick one of its
 * ten levels. Awake builds the lookup tables and starts CallDownElements, which slides the panels
 * in, runs UpdateGrid once and starts CheckUnlocks, which may unlock and announce worlds. MoveHorz
 * and MoveVert change xSelection and ySelection with wraparound, and each ends in UpdateGrid,
 * which sets selectedWorld and the visible title. In playlist mode PlaylistAdd and PlaylistRemove
 * fill and empty a ten-slot playlist on the shared SkullptorScript, while DismissElements slides
 * everything out before setting doneDismissing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class WorldGridScript : MonoBehaviour
{
	/// <summary>
	/// Indexed by world number, so entry i is the title shown when world i is selected; UpdateGrid
	/// and SetPlaylistSelection loop over every entry without null checks.
	/// </summary>
	public UISliderScript[] titlePanels = new UISliderScript[10];
	public UISliderScript[] leftPanels;
	public UISliderScript[] middlePanels;
	public UISliderScript[] rightPanels;

	public UISliderScript randomPanel;
	public UISliderScript playlistWorldBar;
	public UISliderScript levelTab;
	public UISliderScript plTab;

	/// <summary>
	/// Delay in seconds between successive panel slides, counted with unscaled time so the menu
	/// still animates when the game's time scale is zero.
	/// </summary>
	float elementSpace = 0.1f;

	/// <summary>
	/// Height of the first grid row; CallDownElements lowers it by panelHeightDecrement for each
	/// following row.
	/// </summary>
	float panelStartingHeight = 6;
	float panelHeightDecrement = 4.5f;

	public int selectedWorld;

	int xSelection;
	int ySelection;

	/// <summary>
	/// Maps the grid selection [x, y] to a world number; it is 3 by 4 when a random cell exists at
	/// [1, 3], otherwise 3 by 3, and it is not built in playlist mode.
	/// </summary>
	int[,] gridPoint;

	bool hasRand;
	Vector3 titlePosition = new Vector3 (0, -9, 0);

	public SliderSelectScript worldSlider;

	public bool playlistMode;
	/// <summary>
	/// Column whose level names were last written; starting at -1 makes the first
	/// SetPlaylistSelection call always write them.
	/// </summary>
	int lastX = -1;

	/// <summary>
	/// Maps a playlist column to a world number; for example, column 3 gives world 4.
	/// </summary>
	int[] playlistIntConversion;

	/// <summary>
	/// For each world number, the ten level indexes offered in that world's playlist column; entry
	/// 0 stays empty, which matches playlist columns starting at 1.
	/// </summary>
	int[][] levelIndexConversion;

	public SpriteRenderer[] levelListSelectors;

	public DynamicTextScript[] levelTextList;

	public DynamicTextScript[] playlistTextList;

	public MultiplayerWorldSelectScript mainScript;

	public bool elementsReady;

	public bool doneDismissing;

	public GameObject unlockPopup;

	void Awake ()
	{
		// Each visit starts with an empty playlist and a zero endurance kill count.
		SkullptorScript.theSkullptor.ClearMPLevelPlaylsit ();
		SkullptorScript.theSkullptor.enduranceKills = 0;


		// Only this scene can use the playlist style; every other scene gets the 3 by 3 grid
		// without the random cell.
		if (SceneManager.GetActiveScene ().buildIndex == SkullptorScript.SCENE_CONFIG_MULTIPLAYER_3) {
			if (SkullptorScript.theSkullptor.mpLevelSelectStyle == 1) {
				playlistMode = true;
				// Column 0 maps to world 0, which has no level list, so playlist selection starts
				// at column 1.
				xSelection = 1;
				for (int i = 0; i < titlePanels.Length; i++) {
					// Parks every title off-screen; SetPlaylistSelection later slides the current
					// world's title in at the higher titlePosition.
					titlePanels [i].transform.position = new Vector3 (0, 50, 0);
				}
				titlePosition = new Vector3 (0, 9.5f, 0);



				playlistIntConversion = new int[]{ 0, 1, 2, 4, 3, 5, 9, 8, 7, 6 };
				levelIndexConversion = new int[10][];

				//world des
				levelIndexConversion [1] = new int[]{ 6, 8, 9, 10, 23, 24, 26, 27, 28, 29 };

				//world Desola
				levelIndexConversion [2] = new int[]{ 31, 49, 50, 51, 52, 53, 54, 55, 56, 57 };

				//world rain
				levelIndexConversion [4] = new int[]{ 34, 58, 59, 60, 61, 62, 63, 64, 65, 66 };

				//world ice
				levelIndexConversion [3] = new int[]{ 36, 67, 68, 69, 70, 71, 72, 73, 74, 75 };

				//world coust
				levelIndexConversion [5] = new int[]{ 4, 40, 41, 42, 43, 44, 45, 46, 47, 48 };

				//world carni
				levelIndexConversion [9] = new int[]{ 32, 76, 77, 78, 79, 80, 81, 82, 83, 84 };

				//world rot
				levelIndexConversion [8] = new int[]{ 37, 189, 190, 191, 192, 193, 194, 195, 196, 197 };

				//world maw
				levelIndexConversion [7] = new int[]{ 38, 198, 199, 200, 201, 202, 203, 204, 205, 206 };



				//world factory
				levelIndexConversion [6] = new int[]{ 39, 207, 208, 209, 210, 211, 212, 213, 214, 215 };




			} else {
				// The fourth row holds only the random cell at [1, 3]; MoveHorz keeps x at 1 while
				// that row is selected.
				gridPoint = new int[3, 4];

				//(this numbering convention is determined by restarting and working from left to right).

				//column 1:
				//Des
				gridPoint [0, 0] = 1;
				//Des
				gridPoint [1, 0] = 2;
				//Rain
				gridPoint [2, 0] = 4;

				//column 2:
				//ice
				gridPoint [0, 1] = 3;
				//rot
				gridPoint [1, 1] = 9;
				//coust
				gridPoint [2, 1] = 5;

				//column 3:
				//Rot
				gridPoint [0, 2] = 8;
				//Carni
				gridPoint [1, 2] = 7;
				//maw
				gridPoint [2, 2] = 6;


				//random
				gridPoint[1,3] = 0;

				// hasRand opens the fourth row in MoveVert and decides whether the random panel is
				// shown or destroyed.
				hasRand = true;

			}

		} else {//Only 8 worlds in coop and endurance.

			gridPoint = new int[3, 3];

			//(this numbering convention is determined by restarting and working from left to right).

			//column 1:
			//Des
			gridPoint [0, 0] = 1;
			//Des
			gridPoint [1, 0] = 2;
			//Rain
			gridPoint [2, 0] = 4;

			//column 2:
			//ice
			gridPoint [0, 1] = 3;
			//rot
			gridPoint [1, 1] = 9;
			//coust
			gridPoint [2, 1] = 5;

			//column 3:
			//Rot
			gridPoint [0, 2] = 8;
			//Carni
			gridPoint [1, 2] = 7;
			//maw
			gridPoint [2, 2] = 6;

			hasRand = false;

		}

		if (!playlistMode) {
			// Button prompts are shown only for the grid layout.
			SkullptorScript.theSkullptor.CallAPrompt ();
			SkullptorScript.theSkullptor.CallBPrompt ();
		}
		StartCoroutine (CallDownElements ());
	
	}

	IEnumerator CallDownElements ()
	{
		// Playlist mode slides in the world bar and the two tabs one after another; grid mode
		// slides in the three panel rows from top to bottom, then the random panel if there is
		// one.
		if (playlistMode) {
			//start call down  bar thingy
			playlistWorldBar.CallSlideIn (new Vector3 (0, 6, 0), true);


			//wait a bit
			float timer = 0;
			// A per-frame loop is used instead of WaitForSeconds so the wait follows unscaled
			// time.
			while (timer < elementSpace) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}

			levelTab.CallSlideIn (new Vector3 (-9, -3.5f, 0), false);
			timer = 0;
			while (timer < elementSpace) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}

			plTab.CallSlideIn (new Vector3 (9, -3.5f, 0), false);

		} else {
			float panelHeight = panelStartingHeight;
			//pop the panels into screen, one row at a time.
			for (int i = 0; i < 3; i++) {		
				float timer = 0;
				while (timer < elementSpace) {
					timer += Time.unscaledDeltaTime;
					yield return null;
				}
				//start call down
				leftPanels [i].CallSlideIn (new Vector3 (-9, panelHeight, 0), true);
				middlePanels [i].CallSlideIn (new Vector3 (0, panelHeight, 0), true);
				rightPanels [i].CallSlideIn (new Vector3 (9, panelHeight, 0), true);
				timer = 0;
				while (timer < elementSpace) {
					timer += Time.unscaledDeltaTime;
					yield return null;
				}
				// Rows land at heights 6, then 1.5, then -3.
				panelHeight -= panelHeightDecrement;
			}
			if (hasRand) {
				randomPanel.CallSlideIn (new Vector3 (0, -6, 0), true);

				//wait a bit
				float timer = 0;
				while (timer < elementSpace) {
					timer += Time.unscaledDeltaTime;
					yield return null;
				}
			}



		}

		//init the level select
		UpdateGrid ();
		// UpdateGrid runs once here so a selection and title are shown before any input, and
		// CheckUnlocks runs alongside the wait below.
		StartCoroutine (CheckUnlocks ());

		// elementsReady waits on the last element slid in: the random panel when it exists,
		// otherwise the last right panel, which is also what playlist mode waits on because
		// hasRand stays false there.
		if (hasRand) {
			//wait for random element to be done with call down
			while (randomPanel.sliding) {
				yield return null;
			}
		} else {
			while (rightPanels [rightPanels.Length - 1].sliding) {
				yield return null;
			}
		}
		elementsReady = true; 





	}

	public void CallDismiss ()
	{
		// Stopping by name first makes repeated calls restart the dismissal instead of running two
		// copies, which works because both calls use the string form.
		StopCoroutine ("DismissElements");
		StartCoroutine ("DismissElements");

	}

	IEnumerator DismissElements ()
	{

		float timer = 0;
		// In playlist mode the grid panels and random panel were never slid in, so they are
		// destroyed while the titles, bar and tabs slide out.
		if (playlistMode) {
			randomPanel.CallDelayDestroy ();

			for (int i = 0; i < 3; i++) {
				leftPanels [i].CallDelayDestroy ();
				middlePanels [i].CallDelayDestroy ();
				rightPanels [i].CallDelayDestroy ();

			}

			for (int i = 0; i < titlePanels.Length; i++) {
				//start call down
				titlePanels [i].CallSlideOut (true, true);

			}
			timer = 0;
			while (timer < elementSpace) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}
			//start call down  bar thingy
			playlistWorldBar.CallSlideOut (true, true);

			//wait a bit



			timer = 0;
			while (timer < elementSpace) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}

			levelTab.CallSlideOut (false, true);
			timer = 0;
			while (timer < elementSpace) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}

			plTab.CallSlideOut (false, true);




		} else {

			// The playlist bar and tabs may not exist in grid scenes, so they are dismissed only
			// when present.
			if (playlistWorldBar != null) {
				playlistWorldBar.CallSlideOut (true, true);
				levelTab.CallSlideOut (false, true);
				plTab.CallSlideOut (false, true);
			}

			// Only the first row waits in this first loop; after each row the timer is left at or
			// above elementSpace, so later rows wait only in the second loop.
			for (int i = 0; i < 3; i++) {
				while (timer < elementSpace) {
					timer += Time.unscaledDeltaTime;
					yield return null;
				}
				//start call down
				leftPanels [i].CallSlideOut (true, true);
				middlePanels [i].CallSlideOut (true, true);
				rightPanels [i].CallSlideOut (true, true);
				timer = 0;
				while (timer < elementSpace) {
					timer += Time.unscaledDeltaTime;
					yield return null;
				}
			}

			if (hasRand) {
				randomPanel.CallSlideOut (true, true);

				//wait a bit
				timer = 0;
				while (timer < elementSpace) {
					timer += Time.unscaledDeltaTime;
					yield return null;
				}
			} else {
				// Without a random cell, the random panel is destroyed instead of slid out.
				randomPanel.CallDelayDestroy ();
			}

			for (int i = 0; i < titlePanels.Length; i++) {
				//start call down
				titlePanels [i].CallSlideOut (false, true);

			}

			while (timer < elementSpace) {
				timer += Time.unscaledDeltaTime;
				yield return null;
			}
		}
		// doneDismissing is set only here, once every slide-out has been started, not when they
		// have finished.
		doneDismissing = true;


	}

	IEnumerator CheckUnlocks ()
	{
		// After a short delay, cleared arenas are counted once and that count is used by every
		// unlock rule below.
		yield return new WaitForSeconds (0.3f);
		int arenaClears = 0;
		for (int i = 0; i < SkullptorScript.theSkullptor.arenaClears.Length; i++) {
			if (SkullptorScript.theSkullptor.arenaClears [i]) {
				arenaClears++;
			}
		}
		//factory
		if (!SkullptorScript.theSkullptor.worldUnlocks [9] && (SkullptorScript.theSkullptor.statMatchesFinished >= 50 || arenaClears >= 8)) {

			// World 9 unlocks after 50 finished matches or at least 8 cleared arenas; the flag is
			// set before the announcement is raised.
			SkullptorScript.theSkullptor.worldUnlocks [9] = true;

			SkullptorScript.theSkullptor.AnnounceUnlock (2);

		}

		// Each check waits while ulScreenUp is true, so announcements appear one at a time and
		// every flag set above is in place before the next rule reads worldUnlocks.
		while (SkullptorScript.theSkullptor.ulScreenUp) {
			yield return null;
		}


		//maw
		if (!SkullptorScript.theSkullptor.worldUnlocks [8] && (SkullptorScript.theSkullptor.statSkyDeaths + SkullptorScript.theSkullptor.rupeesGot >= 50 || (SkullptorScript.theSkullptor.statMatchesFinished >= 100 && arenaClears >= 5))) {

			// World 8 unlocks when sky deaths plus rupees reach 50, or after 100 finished matches
			// with at least 5 cleared arenas.
			SkullptorScript.theSkullptor.worldUnlocks [8] = true;
		
			SkullptorScript.theSkullptor.AnnounceUnlock (8);

		}



		while (SkullptorScript.theSkullptor.ulScreenUp) {
			yield return null;
		}

		//slush
		if (!SkullptorScript.theSkullptor.worldUnlocks [7] && (SkullptorScript.theSkullptor.mawUnlockProg >= 300 || (SkullptorScript.theSkullptor.statMatchesFinished >= 200 && arenaClears >= 6))) {

			// World 7 unlocks when mawUnlockProg reaches 300, or after 200 finished matches with
			// at least 6 cleared arenas.
			SkullptorScript.theSkullptor.worldUnlocks [7] = true; 


			SkullptorScript.theSkullptor.AnnounceUnlock (9);

		}


		while (SkullptorScript.theSkullptor.ulScreenUp) {
			yield return null;
		}

		//rot
		if (!SkullptorScript.theSkullptor.worldUnlocks [6] && (SkullptorScript.theSkullptor.factoryUnlockProg >= 600 || (SkullptorScript.theSkullptor.statMatchesFinished >= 300 && arenaClears >= 7))) {

			// World 6 unlocks when factoryUnlockProg reaches 600, or after 300 finished matches
			// with at least 7 cleared arenas.
			SkullptorScript.theSkullptor.worldUnlocks [6] = true; 


			SkullptorScript.theSkullptor.AnnounceUnlock (10);

		}


		// This final wait keeps the coroutine running until the last announcement has closed.
		while (SkullptorScript.theSkullptor.ulScreenUp) {
			yield return null;
		}

	}

	/// <summary>
	/// Columns wrap rather than clamp: playlist columns run from 1 to 9, grid columns from 0 to 2,
	/// and on the random row (y = 3) both bounds are 1, so x stays on the only filled cell.
	/// </summary>
	public void MoveHorz (int direction)
	{
		int xSelect = xSelection;
		xSelect += direction;

		int max = 2;
		int min = 0;
		if (playlistMode) {
			min = 1;
			max = 9;
		} else if (ySelection == 3) {
			max = 1;
			min = 1;
		}


		// Example: in the grid, moving right from x = 2 gives 3, which is above max 2 and wraps to
		// 0; moving left from 0 gives -1 and wraps to 2.
		if (xSelect > max) {

			xSelect = min;
		} else if (xSelect < min) {
			xSelect = max;
		}


		xSelection = xSelect;

		UpdateGrid ();

	}

	/// <summary>
	/// Rows wrap the same way: 0 to 9 in playlist mode for the ten levels of a world, 0 to 3 when
	/// the random row exists, otherwise 0 to 2.
	/// </summary>
	public void MoveVert (int direction)
	{
		int ySelect = ySelection;
		ySelect += direction;

		int max = 2;
		int min = 0;
		if (playlistMode) {
			min = 0;
			max = 9;
		} else if (hasRand) {
			max = 3;
			min = 0;

		} 

		if (ySelect > max) {

			ySelect = min;
		} else if (ySelect < min) {
			ySelect = max;
		}




		ySelection = ySelect;

		UpdateGrid ();
	}

	/// <summary>
	/// Destroys every slider that still exists; the three panel arrays are walked using leftPanels'
	/// length, so middlePanels and rightPanels must be at least that long.
	/// </summary>
	public void KillSliders ()
	{
		for (int i = 0; i < titlePanels.Length; i++) {
			if (titlePanels [i] != null) {
				titlePanels [i].CallDelayDestroy ();
			}
		}

		for (int i = 0; i < leftPanels.Length; i++) {
			if (leftPanels [i] != null) {
				leftPanels [i].CallDelayDestroy ();
			}
			if (middlePanels [i] != null) {
				middlePanels [i].CallDelayDestroy ();
			}
			if (rightPanels [i] != null) {
				rightPanels [i].CallDelayDestroy ();
			}
		}

		if (randomPanel != null) {
			randomPanel.CallDelayDestroy ();
		}

	}




	/// <summary>
	/// Turns the current selection into selectedWorld and a visible title; in grid mode the
	/// selected world's title slides in only if that world is unlocked, and every other title
	/// slides out.
	/// </summary>
	void UpdateGrid ()
	{



		if (playlistMode) {

			//world sel
			SetPlaylistSelection ();

			selectedWorld = playlistIntConversion [playlistIntConversion [xSelection]];

		} else {
			// In the grid, world 0 is the random cell, so selector 0 and title 0 are used for it
			// like for any other world.
			SetThumbSelection (gridPoint [xSelection, ySelection]);



			selectedWorld = gridPoint [xSelection, ySelection];

			for (int i = 0; i < titlePanels.Length; i++) {
				if (i == selectedWorld) {
					if (SkullptorScript.theSkullptor.worldUnlocks [i]) {
						titlePanels [i].CallSlideIn (titlePosition, playlistMode);
					}
				} else {
					titlePanels [i].CallSlideOut (playlistMode, false);
				}
			}
		}

	}

	public SpriteRenderer[] selectors;

	SpriteRenderer lastSelection;

	/// <summary>
	/// Keeps at most one selector enabled: the previous one is turned off before the new one,
	/// indexed by world number, is turned on.
	/// </summary>
	public void SetThumbSelection (int selected)
	{

		if (lastSelection != null) {
			lastSelection.enabled = false;
		}
		selectors [selected].enabled = true;
		lastSelection = selectors [selected];
	}

	int playlistEditPosition;

	/// <summary>
	/// Reads the level index for the highlighted row, rewrites the titles and the ten level names
	/// only when the column has changed, and always moves the row highlight to ySelection.
	/// </summary>
	void SetPlaylistSelection ()
	{

		//set world slider
		worldSlider.SelectNew (xSelection);
		// Example: column 3 maps to world 4, and row 0 of world 4's list gives level index 34.
		selectedLevelIndex = levelIndexConversion [playlistIntConversion [xSelection]] [ySelection];

		//set title image
		//set the title if possible
		if (xSelection != lastX) {

			lastX =xSelection;

			for (int i = 0; i < titlePanels.Length; i++) {
				if (i == playlistIntConversion [xSelection]) {
					if (SkullptorScript.theSkullptor.worldUnlocks [i]) {
						titlePanels [i].CallSlideIn (titlePosition, playlistMode);
					}
				} else {
					titlePanels [i].CallSlideOut (playlistMode, false);
				}
			}

			//world des
			if (playlistIntConversion [xSelection] == 1) {

				// Each world writes the names of the same levels, in the same order, as its
				// levelIndexConversion list, so row y always shows the name of the level
				// PlaylistAdd would store.
				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [6]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [8]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [9]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [10]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [23]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [24]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [26]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [27]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [28]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [29]);
				//world desola
			} else if (playlistIntConversion [xSelection] == 2) {

				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [31]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [49]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [50]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [51]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [52]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [53]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [54]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [55]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [56]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [57]);
				//world rain

			} else if (playlistIntConversion [xSelection] == 4) {

				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [34]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [58]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [59]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [60]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [61]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [62]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [63]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [64]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [65]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [66]);
				//world ice
			} else if (playlistIntConversion [xSelection] == 3) {

				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [36]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [67]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [68]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [69]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [70]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [71]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [72]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [73]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [74]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [75]);
				//world columb
			} else if (playlistIntConversion [xSelection] == 5) {

				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [4]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [40]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [41]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [42]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [43]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [44]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [45]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [46]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [47]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [48]);
				//world flot
			} else if (playlistIntConversion [xSelection] == 9 && SkullptorScript.theSkullptor.worldUnlocks[9]) {

				// Worlds 9, 8, 7 and 6 show their level names only once unlocked; worlds 1 to 5
				// are written without an unlock check.
				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [32]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [76]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [77]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [78]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [79]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [80]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [81]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [82]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [83]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [84]);
				//world rot
			} else if (playlistIntConversion [xSelection] == 8 && SkullptorScript.theSkullptor.worldUnlocks[8]) {

				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [37]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [189]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [190]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [191]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [192]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [193]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [194]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [195]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [196]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [197]);
				//world maw
			} else if (playlistIntConversion [xSelection] == 7 && SkullptorScript.theSkullptor.worldUnlocks[7]) {

				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [38]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [198]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [199]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [200]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [201]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [202]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [203]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [204]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [205]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [206]);
				//world factory
			} else if (playlistIntConversion [xSelection] == 6 && SkullptorScript.theSkullptor.worldUnlocks[6]) {

				levelTextList [0].ToWrite (SkullptorScript.theSkullptor.levelNames [39]);
				levelTextList [1].ToWrite (SkullptorScript.theSkullptor.levelNames [207]);
				levelTextList [2].ToWrite (SkullptorScript.theSkullptor.levelNames [208]);
				levelTextList [3].ToWrite (SkullptorScript.theSkullptor.levelNames [209]);
				levelTextList [4].ToWrite (SkullptorScript.theSkullptor.levelNames [210]);
				levelTextList [5].ToWrite (SkullptorScript.theSkullptor.levelNames [211]);
				levelTextList [6].ToWrite (SkullptorScript.theSkullptor.levelNames [212]);
				levelTextList [7].ToWrite (SkullptorScript.theSkullptor.levelNames [213]);
				levelTextList [8].ToWrite (SkullptorScript.theSkullptor.levelNames [214]);
				levelTextList [9].ToWrite (SkullptorScript.theSkullptor.levelNames [215]);
			} else {
				// Locked worlds fall through to here and every row shows placeholder text.
				for (int i = 0; i < 10; i++) {
					levelTextList [i].ToWrite ("?????????????");
				}
			}
		}

		//set highlight box
		for (int i = 0; i < 10; i++) {
			// Exactly one of the ten row highlights is enabled.
			if (i == ySelection) {
				levelListSelectors [i].enabled = true;
			} else {
				levelListSelectors [i].enabled = false;

			}
		}
	}

	int selectedLevelIndex;

	public void PlaylistAdd ()
	{
		// Slots fill in order from playlistEditPosition; once all ten are filled, the next add
		// starts the match instead of writing.
		if (playlistEditPosition < 10) {

			//output
			if (SkullptorScript.theSkullptor.worldUnlocks [playlistIntConversion [xSelection]]) {

				//save the result
				SkullptorScript.theSkullptor.mpLevelPlaylist [playlistEditPosition] = selectedLevelIndex;
				//write it out
				playlistTextList [playlistEditPosition].ToWrite (SkullptorScript.theSkullptor.levelNames [selectedLevelIndex]);
				// The cursor advances only after a write, so adding while a locked world is
				// selected leaves the playlist unchanged.
				playlistEditPosition ++;
			}

		} else {
			//we done!
			mainScript.CallBeginMultiplayer ();
		}


		//increment by the x when you press A.
		//deincrement by the x when you press B.


	}

	public void PlaylistRemove ()
	{
		// Removing steps back one slot, sets it to 0 and shows dashes; at position 0 there is
		// nothing to remove, so it returns to option select instead.
		if (playlistEditPosition > 0) {
			//increment by the x when you press A.



			playlistEditPosition--;

			SkullptorScript.theSkullptor.mpLevelPlaylist [playlistEditPosition] = 0;
			playlistTextList [playlistEditPosition].ToWrite ("-------------");
		} else {
			//we done!
			mainScript.CallOptionSelect ();
		}
	}
}
