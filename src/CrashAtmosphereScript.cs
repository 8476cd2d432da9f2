/*
 * Waits for the level manager to exist, then has it place smog once.
 */
using UnityEngine;
using System.Collections;

public class CrashAtmosphereScript : MonoBehaviour {

	void Awake() {
		StartCoroutine (WaitForLevelScript ());
	}

	IEnumerator WaitForLevelScript() {
		// The loop polls once per frame because the level manager may be set up after this object
		// wakes.
		while (SkullptorScript.theSkullptor.levelManager == null) {
			yield return null;
		}

		SkullptorScript.theSkullptor.levelManager.PlaceSmog ();
	}

}
