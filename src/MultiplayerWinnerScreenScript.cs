/*
 * Builds the end-of-match winner screen from the shared SkullptorScript state: winners go into the
 * winnerAnims slots in order, and each other active player gets a corpse at the next loser point.
 * Awake also counts the finished match and saves, and Start plays the fanfare and resets scores.
 * Input only acts once DelayExit has set youCanLeave after inputDelay seconds. When the winner is
 * human, only that player's buttons open the pause menu until GloatCutoff sets openControlPause
 * eight seconds later; otherwise the menu is open to everyone at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerWinnerScreenScript : MonoBehaviour {
	public float inputDelay = 0.5f;
	/// <summary>
	/// Set by DelayExit; until then AcceptInput does nothing, so early presses are dropped.
	/// </summary>
	private bool youCanLeave;

	/// <summary>
	/// Assigned only when the winner is already marked human in Awake; otherwise it stays null.
	/// </summary>
	Rewired.Player winner;

	public Animator[] winnerAnims;
	public Transform[] looserPoints;

	private bool inputMade;

	void Awake(){
		SkullptorScript.theSkullptor.ClearDeaths ();
		SkullptorScript.theSkullptor.champScreen = true;
		if (SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_TUTORIAL) {
			SkullptorScript.theSkullptor.CleanUpWinBanner ();
		}

		// The loser points are only used for their positions, so their marker sprites are removed.
		foreach (Transform t in looserPoints) {
			Destroy (t.GetComponent<SpriteRenderer> ());
		}
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ADVENTURE || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA) { //Force multiple winners into browse screen
			SkullptorScript.theSkullptor.ResetWinner ();
			// In these modes every active slot becomes a winner, so the loop below fills
			// winnerAnims and spawns no corpses.
			for (int i = 0; i < 4; i++) {
				if (SkullptorScript.theSkullptor.pActive [i]) {
					SkullptorScript.theSkullptor.pWinner [i] = true;
				}
			}
		}
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_TUTORIAL) {
			Destroy (this);
		} else {
			int corpsesSummoned = 0;
			int winnersSummoned = 0;
			// Winners and losers are counted separately: if players 0 and 2 win and player 1 is
			// active, winnerAnims[0] and [1] take players 0 and 2, and player 1's corpse goes to
			// looserPoints[0].
			for (int i = 0; i < 4; i++) {
				if (SkullptorScript.theSkullptor.pWinner [i]) {
					winnerAnims[winnersSummoned].SetInteger ("WinningColor", SkullptorScript.theSkullptor.pColor [i]);
					winnersSummoned++;
				} else if (SkullptorScript.theSkullptor.pActive [i]) {
					Instantiate (SkullptorScript.theSkullptor.beetCorpse, looserPoints [corpsesSummoned].position, Quaternion.identity).GetComponent<CorpseScript> ().ActivateCorpse (SkullptorScript.theSkullptor.pColor [i]);
					corpsesSummoned++;

				}
			}

			SkullptorScript.theSkullptor.statMatchesFinished += 1;
			SkullptorScript.theSkullptor.SaveData ();
		}
		// A computer winner gives no gloating time, so openControlPause is set at once.
		if (SkullptorScript.theSkullptor.pHuman [SkullptorScript.theSkullptor.multiplayerWinner]) {
			winner = Rewired.ReInput.players.GetPlayer (SkullptorScript.theSkullptor.multiplayerWinner);
			StartCoroutine ("GloatCutoff");
		} else {
			SkullptorScript.theSkullptor.openControlPause = true;
		}
	}

	// Use this for initialization
	void Start () {
		SkullptorScript.theSkullptor.PlaySong (SkullptorScript.SONG_FANFARE, true);
		SkullptorScript.theSkullptor.ResetScores ();

		StartCoroutine (DelayExit());
	}

	IEnumerator GloatCutoff(){
		yield return new WaitForSeconds (8.0f);
		SkullptorScript.theSkullptor.openControlPause = true;
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < 4; i++) {
			if (Rewired.ReInput.players.GetPlayer (i).GetAnyButtonDown ()) {
				// Any button press marks that slot human, even if it was not flagged at Awake.
				SkullptorScript.theSkullptor.pHuman [i] = true;
				if (SkullptorScript.theSkullptor.pHuman [SkullptorScript.theSkullptor.multiplayerWinner]) {
					if (winner != null) {
						// While the human winner gloats, only the winner's presses count; after
						// GloatCutoff anyone's do.
						if (Rewired.ReInput.players.GetPlayer (i) == winner || SkullptorScript.theSkullptor.openControlPause) {
							if (!inputMade) {
								AcceptInput (i);
							}
						}
					} else if (SkullptorScript.theSkullptor.openControlPause) {
						if (!inputMade) {
							AcceptInput (i);
						}
					}
				} else if (!inputMade && youCanLeave) {
					AcceptInput (i);
				}
			}
		}
	}

	void AcceptInput(int inputNum){
		if (youCanLeave) {
			// Slows the game to 0.8 speed and hands the pause coroutine the player who pressed.
			Time.timeScale = 0.8f;
			StartCoroutine(SkullptorScript.theSkullptor.PauseGame (Rewired.ReInput.players.GetPlayer(inputNum), inputNum));
		}
	}

	IEnumerator DelayExit(){
		yield return new WaitForSeconds (inputDelay);
		youCanLeave = true;
	}
}
