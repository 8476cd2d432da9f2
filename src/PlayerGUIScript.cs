/*
 * Holds a player number and three Animator references for a player's panel; Awake starts a
 * coroutine that only waits until the level manager and current frame GUI exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGUIScript : MonoBehaviour {
	public int myPlayerNumber;
	public Animator scoreAnimator;
	public Animator chargeAnimator;
	public Animator healthAnimator;

	void Awake(){
		StartCoroutine (PlayerPanelLink ());
	}

	private IEnumerator PlayerPanelLink(){
		while (SkullptorScript.theSkullptor.levelManager == null || SkullptorScript.theSkullptor.currentFrameGUI == null) {
			yield return null;
		}
	}
}
