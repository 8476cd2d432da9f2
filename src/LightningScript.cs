/*
 * Plays the thunder sound through the shared manager as soon as it is created.
 */
using UnityEngine;

public class LightningScript : MonoBehaviour {

	void Awake() {
		SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxThunder);
	}
}
