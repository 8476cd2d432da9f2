/*
 * Plays the credits. Every waitTime seconds CreditsProcession spawns a title prefab with its name
 * prefabs, then waits three times as long after the last group and returns to the main scene, 54 s
 * in all. Titles spawn at y -12 and names at y -14, at x 0 and ±spawnColumnSpacer. Any of the four
 * players holding start ends it early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsManagerScript : MonoBehaviour {

	/// <summary>
	/// Set once, so NewScene is requested only a single time even while start stays held.
	/// </summary>
	private bool escaped = false;

	public GameObject titleGameDesign;
	public GameObject titleArt;
	public GameObject titleSound;
	public GameObject titleQA;
	public GameObject titleCode;
	public GameObject titleTools;
	public GameObject titleSpecialThanks;

	public GameObject nameTony;
	public GameObject nameNick;
	public GameObject nameRyan;
	public GameObject nameTaylor;
	public GameObject nameJace;
	public GameObject nameJake;
	public GameObject nameLucy;
	public GameObject nameUnity;
	public GameObject nameSFXR;
	public GameObject nameRewired;

	/// <summary>
	/// Seconds between groups; also the base of the longer final wait.
	/// </summary>
	private float waitTime = 6.0f;
	private float spawnRow1 = -12.0f;
	private float spawnRow2 = -14.0f;
	private float spawnColumnSpacer = 10.0f;

	// Use this for initialization
	void Awake () {
		StartCoroutine (CreditsProcession ());
	}

	IEnumerator CreditsProcession () {
		GameDesign ();
		yield return new WaitForSeconds (waitTime);
		Art ();
		yield return new WaitForSeconds (waitTime);
		Code ();
		yield return new WaitForSeconds (waitTime);
		Sound ();
		yield return new WaitForSeconds (waitTime);
		QA ();
		yield return new WaitForSeconds (waitTime);
		SpecialThanks ();
		yield return new WaitForSeconds (waitTime);
		Tools ();
		// The last group stays three waits long, 18 s, before the scene changes.
		yield return new WaitForSeconds (waitTime * 3.0f);
		SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_MAIN);
	}
	
	// Update is called once per frame
	void Update () {
		if (!escaped) {
			for (int i = 0; i < 4; i++) {
				// GetButton reports a held button, so start still held as this scene begins counts
				// at once.
				if (Rewired.ReInput.players.GetPlayer (i).GetButton (SkullptorScript.ACTION_MENU_START)) {
					escaped = true;
					break;
				}
			}
			if (escaped) {
				SkullptorScript.theSkullptor.NewScene (SkullptorScript.SCENE_MAIN);
			}
		}
	}

	private void GameDesign() {
		Instantiate (titleGameDesign, new Vector3 (0.0f, spawnRow1, 0.0f), Quaternion.identity);
		Instantiate (nameTony, new Vector3 (0.0f, spawnRow2, 0.0f), Quaternion.identity);
	}

	private void Code() {
		Instantiate (titleCode, new Vector3 (0.0f, spawnRow1, 0.0f), Quaternion.identity);
		Instantiate (nameTony, new Vector3 (0.0f, spawnRow2, 0.0f), Quaternion.identity);
	}

	private void Art() {
		Instantiate (titleArt, new Vector3 (0.0f, spawnRow1, 0.0f), Quaternion.identity);
		Instantiate (nameTony, new Vector3 (0.0f, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameNick, new Vector3 (spawnColumnSpacer, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameRyan, new Vector3 (-spawnColumnSpacer, spawnRow2, 0.0f), Quaternion.identity);
	}

	private void Sound() {
		Instantiate (titleSound, new Vector3 (0.0f, spawnRow1, 0.0f), Quaternion.identity);
		Instantiate (nameTony, new Vector3 (0.0f, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameNick, new Vector3 (spawnColumnSpacer, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameTaylor, new Vector3 (-spawnColumnSpacer, spawnRow2, 0.0f), Quaternion.identity);
	}

	private void QA() {
		Instantiate (titleQA, new Vector3 (0.0f, spawnRow1, 0.0f), Quaternion.identity);
		// Two names sit at ±5, half the usual spacing, so the pair is centred.
		Instantiate (nameNick, new Vector3 (spawnColumnSpacer/2.0f, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameRyan, new Vector3 (-spawnColumnSpacer/2.0f, spawnRow2, 0.0f), Quaternion.identity);
	}

	private void SpecialThanks() {
		Instantiate (titleSpecialThanks, new Vector3 (0.0f, spawnRow1, 0.0f), Quaternion.identity);
		Instantiate (nameJake, new Vector3 (0.0f, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameLucy, new Vector3 (spawnColumnSpacer, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameJace, new Vector3 (-spawnColumnSpacer, spawnRow2, 0.0f), Quaternion.identity);
	}

	private void Tools() {
		Instantiate (titleTools, new Vector3 (0.0f, spawnRow1, 0.0f), Quaternion.identity);
		Instantiate (nameUnity, new Vector3 (0.0f, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameSFXR, new Vector3 (spawnColumnSpacer, spawnRow2, 0.0f), Quaternion.identity);
		Instantiate (nameRewired, new Vector3 (-spawnColumnSpacer, spawnRow2, 0.0f), Quaternion.identity);
	}
}
