/*
 * Drives a corpse's animator from its rigidbody speed. ActivateCorpse sets the look and shows the
 * object. Update plays one sound when motion starts and settles the corpse when it stops.
 */
using UnityEngine;

public class CorpseScript : MonoBehaviour {

	Animator myAnim;
	bool wasMoving;

	void Awake() {
		myAnim = GetComponent<Animator> ();
	}

	public void ActivateCorpse(int color) {
		// The colour index is scaled into a float parameter, so a colour of 3 gives 0.03.
		myAnim.SetFloat ("Character", color*0.01f);
		myAnim.SetInteger ("Variation", 1);
		gameObject.SetActive (true);
	}

	void Update() {
		if (GetComponent<Rigidbody2D>().velocity.magnitude >= 0.5f) {
			myAnim.SetBool ("Moving", true);
			if (!wasMoving) {
				wasMoving = true;
				SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxCorpseBlupup);
			}
		} else {
			// This runs only on the frame the speed first drops below 0.5, so Settle happens once
			// per stop.
			if (wasMoving) {
				wasMoving = false;
				Settle ();
			}
		}
	}

	void Settle() {
		SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxCorpseBlop);
		// The integer Range excludes the upper bound, so the resting variation is 1 to 4.
		int randomVar = Random.Range (1, 5);
		myAnim.SetBool ("Moving", false);
		myAnim.SetInteger ("Variation", randomVar);
	}
}
