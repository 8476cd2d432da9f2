/*
 * Plays a dust animation, tinted with the current world's dust colour, and removes it after 3
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class DustPoofScript : MonoBehaviour {

	public bool isVert;

	void Awake() {
		GetComponent<Animator> ().SetBool ("Vert", isVert);
		// The colour is looked up by the current world index, so that index must be within the
		// colour array.
		GetComponent<SpriteRenderer> ().color = SkullptorScript.theSkullptor.worldDustColors [SkullptorScript.theSkullptor.currWorld];

		StartCoroutine (IDie ());
	}

	IEnumerator IDie() {
		yield return new WaitForSeconds (3);
		Destroy (gameObject);
	}
}
