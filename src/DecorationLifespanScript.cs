/*
 * Destroys a decoration after a lifespan: it stays steady at first, then blinks before it is
 * removed. Non-vital bits add to a shared count while they live, and lifespans shrink to a tenth
 * while that count is above 64. The count is taken back when a bit dies.
 */
using UnityEngine;
using System.Collections;

public class DecorationLifespanScript : MonoBehaviour {

	public float lifeSpan = 120;

	float blinkFiddler;
	public bool nonvitalBit;
	float blinkRate = 0.1f;

	float overloadMod = 1;

	void Awake() {
		if (nonvitalBit) {
			SkullptorScript.theSkullptor.bitCount += 1;
			InvokeRepeating ("OverloadCutter", 0.1f, 0.1f);
		}
	}

	// Use this for initialization
	void Start () {
		// This random offset moves time from the steady phase to the blinking phase, so objects
		// made together don't vanish at the same moment.
		blinkFiddler = Random.Range (0, 0.1f);
		StartCoroutine ("EndLove");
	}

	void OverloadCutter() {
		if (SkullptorScript.theSkullptor.bitCount > 64) {
			overloadMod = 0.1f;
		} else {
			overloadMod = 1;
		}
	}

	IEnumerator Blinker() {
		GetComponent<SpriteRenderer> ().enabled = !GetComponent<SpriteRenderer> ().enabled;
		yield return new WaitForSeconds (blinkRate);
		// The renderer keeps toggling every 0.1 s until the object is destroyed.
		StartCoroutine (Blinker ());
	}

	IEnumerator EndLove() {

		float theTimer = 0;
		// The condition is checked again every frame, so a change in overloadMod takes effect
		// mid-life. For example, with lifeSpan 120 and a fiddler of 0.05, the steady phase lasts
		// 84 s and blinking lasts 36 s, or 8.4 s and 3.6 s under overload.
		while (theTimer < lifeSpan*(0.75f-blinkFiddler)*overloadMod) {
			theTimer += Time.deltaTime;
			yield return null;
		}

		StartCoroutine (Blinker ());

		theTimer = 0;
		while (theTimer < lifeSpan*(0.25f + blinkFiddler)*overloadMod) {
			theTimer += Time.deltaTime;
			yield return null;
		}

		if (nonvitalBit && SkullptorScript.theSkullptor != null) {
			SkullptorScript.theSkullptor.bitCount -= 1;
		}

		Destroy (gameObject);
	}
}
