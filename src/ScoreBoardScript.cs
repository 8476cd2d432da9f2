/*
 * Shows the between-round scoreboard and then moves on. RecallWinBanner fades in each active
 * player's score object before removing the win banner. NexLevWait ignores input for half a second
 * and then advances on its own after four more seconds, unless a key press starts NextLev sooner.
 * NextLev fades the scores out, then loads the champion screen if CheckWinner reports a winner, or
 * else the next multiplayer scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreBoardScript : MonoBehaviour {
	private SkullptorScript theSkullptor;

	private bool blockProgress = true;

	public GameObject numScore;

	private Vector2[] pRow;

	private bool nexLevCalled;

	public ScoreObjectManager[] scObjectors;

	// Use this for initialization
	void Awake () {
		theSkullptor = SkullptorScript.theSkullptor;
		SkullptorScript.theSkullptor.theOneMenuSky.GetComponent<SpriteRenderer>().enabled = false;
		StartCoroutine ("NexLevWait");

		StartCoroutine(RecallWinBanner());
	}

	IEnumerator RecallWinBanner(){
		yield return new WaitForSeconds (0.25f);//Time to close
		for (int i = 0; i < 4; i++) {
			if (theSkullptor.pActive [i]) {
				scObjectors [i].CallFadeIn ();
			}
		}
		yield return new WaitForSeconds (0.2f);
		theSkullptor.CleanUpWinBanner ();
	}
	
	// Update is called once per frame
	void Update () {
		if ((Input.anyKeyDown) && !blockProgress) {
			// NexLevWait was started by name, so it can be stopped by name; nexLevCalled makes
			// repeated presses harmless.
			StopCoroutine ("NexLevWait");
			StartCoroutine (NextLev ());
		}
	}

	IEnumerator NexLevWait(){
		yield return new WaitForSeconds(0.5f);
		blockProgress = false;
		yield return new WaitForSeconds(4.0f);
		StartCoroutine (NextLev ());
	}

	IEnumerator NextLev(){
		// Update and NexLevWait can both start this coroutine, so the flag lets only the first run
		// fade out and change scene.
		if (!nexLevCalled) {
			nexLevCalled = true;
			for (int i = 0; i < 4; i++) {
				if (theSkullptor.pActive [i]) {
					scObjectors [i].CallFadeOut ();
				}
			}
			yield return new WaitForSeconds(0.5f);
			SkullptorScript.theSkullptor.levelStarted = true;
			Debug.Log("Level started!");
			if(SkullptorScript.theSkullptor.CheckWinner()){
				SkullptorScript.theSkullptor.Victory(SkullptorScript.theSkullptor.GetChampScreen());
			}else{
				theSkullptor.Victory(theSkullptor.nextMPScene);
			}
		}
	}
}
