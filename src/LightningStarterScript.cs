/*
 * Tells the level manager to start lightning as soon as it is created.
 */
using UnityEngine;

public class LightningStarterScript : MonoBehaviour {

	void Awake () {
		// This call needs the level manager to exist already when Awake runs.
		SkullptorScript.theSkullptor.levelManager.StartLightning ();
	}
}
