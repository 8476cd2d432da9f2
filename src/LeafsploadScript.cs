using UnityEngine;

public class LeafsploadScript : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// The integer Range gives variant 0 or 1, and playback speed is jittered by up to 0.1
		// either way.
		GetComponent<Animator> ().SetInteger ("Variant", Random.Range (0, 2));
		GetComponent<Animator> ().speed += Random.Range (-0.1f, 0.1f);
	}
}
