/*
 * Tracks the character choices of four players and leaves the character select screen when asked.
 * CheckProceed runs every 10 ms and sets readyToGo when at least one player is active and every
 * active player has chosen. NullBackoutCheck, from 0.55 s on, returns to the main scene once no
 * player is active. The leaving flag lets only one exit coroutine finish, and the proceed routines
 * also need selOK, which InitDelay sets after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class CharacterSelectMenuManagerScript : MonoBehaviour {

	public bool[] playerChosen = new bool[4];
	public int[] pSelection = new int[4];
	/// <summary>
	/// Indexed by character, 13 slots; a charTakenBy value of -1, set in Awake, marks a character
	/// with no owner.
	/// </summary>
	public bool[] charTaken = new bool[13];
	public int[] charTakenBy = new int[13];
	public SpriteRenderer[] jointSprites;
	public CharacterGridScript[] sliderControls = new CharacterGridScript[4];
	private bool selOK;
	public bool readyToGo = false;
	private bool leaving = false;

	// Use this for initialization
	void Awake () {
		StartCoroutine (InitDelay ());
		InvokeRepeating ("CheckProceed", 0.01f, 0.01f);
		for (int i = 0; i < charTakenBy.Length; i++) {
			charTakenBy [i] = -1;
		}
		InvokeRepeating ("NullBackoutCheck", 0.55f, 0.05f);
	}

	IEnumerator InitDelay() {
		yield return new WaitForSeconds (0.5f);
		selOK = true;
		InvokeRepeating ("UpdateJointText", 0.0f, 0.1f);
	}

	private void UpdateJointText() {
		for (int i = 0; i < 4; i++) {
			jointSprites [i].GetComponent<Animator> ().SetBool ("Joined", SkullptorScript.theSkullptor.pActive [i]);
		}
	}

	public void CheckProceed() {
		int playersReady = 0;
		int playersUnready = 0;
		for (int i = 0; i < 4; i++) {
			if (SkullptorScript.theSkullptor.pActive [i] == true) {
				if (playerChosen [i] == true) {
					playersReady++;
				} else {
					playersUnready++;
				}
			}
		}
		// E.g. players 0 and 2 active and both chosen gives readyToGo with playersActive 2; if
		// player 2 has not chosen, readyToGo is false.
		if (playersReady > 0 && playersUnready == 0) {
			SkullptorScript.theSkullptor.playersActive = playersReady;
			readyToGo = true;
		} else {
			readyToGo = false;
		}
	}

	public void NullBackoutCheck() {
		bool atLeastOne = false;
		for (int i = 0; i < 4; i++) {
			if (SkullptorScript.theSkullptor.pActive [i] == true) {
				atLeastOne = true;
				break;
			}
		}
		if (atLeastOne == false) {
			CancelInvoke ("NullBackoutCheck");
			ReturnToMain ();
		}
	}

	private void DismissSliders() {
		for (int i = 0; i < 4; i++) {
			sliderControls [i].DissolveComponents ();
		}
	}

	private void DismissConfirmSliders() {
		for (int i = 0; i < 4; i++) {
			sliderControls [i].SlideOutSlider (true);
		}
	}

	public void ReturnToMain() {
		if (leaving) return;
		// The coroutine is started by name so that StopCoroutine can cancel an earlier run of the
		// same routine.
		StopCoroutine ("ReturnToMainFollowthrough");
		StartCoroutine ("ReturnToMainFollowthrough");
	}

	IEnumerator ReturnToMainFollowthrough() {
		if (!leaving) {
			leaving = true;
			DismissSliders ();
			yield return new WaitForSeconds (0.5f);
			SkullptorScript.theSkullptor.ResetActivePlayers ();
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_MAIN);
		}
	}

	public void VersusProceed() {
		if (leaving) return;
		StopCoroutine ("VersusProceedFollowthrough");
		StartCoroutine ("VersusProceedFollowthrough");
	}

	IEnumerator VersusProceedFollowthrough() {
		if (selOK && readyToGo && !leaving) {
			leaving = true;
			DismissConfirmSliders ();
			yield return new WaitForSeconds (0.5f);
			ActivateHumanism ();
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_MULTIPLAYER_2);
		}
	}
	public void ChallengeProceed() {
		if (leaving) return;
		StopCoroutine ("ChallengeProceedFollowthrough");
		StartCoroutine ("ChallengeProceedFollowthrough");
	}

	IEnumerator ChallengeProceedFollowthrough() {
		if (selOK && readyToGo && !leaving) {
			leaving = true;
			DismissConfirmSliders ();
			ActivateHumanism ();
			// The challenge path marks humans and sets the team before the delay; the versus path
			// does it after.
			SkullptorScript.theSkullptor.SetChallengeTeam ();
			yield return new WaitForSeconds (0.5f);
			SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_CONFIG_CHALLENGE_2);
		}
	}

	/// <summary>
	/// Marks each active slot as human; inactive slots keep their previous value.
	/// </summary>
	private void ActivateHumanism() {
		for (int i = 0; i < 4; i++) {
			if (SkullptorScript.theSkullptor.pActive [i]) {
				SkullptorScript.theSkullptor.pHuman [i] = true;
			}
		}
	}
}
