/*
 * Scrolls background pieces as an endless chain. Each piece creates a copy of itself one sprite
 * width further along, and when a piece has moved a full width past the origin it tells its
 * successor to spawn the next piece and destroys itself. Movement stops while the game is paused
 * or frozen. Permanent chains survive scene loads and are recorded in the shared menu cloud list.
 */
using UnityEngine;

public class DriftScript : MonoBehaviour {

	public bool perminant;
	public float driftRate = 0.01f;
	public bool firstOne = true;

	GameObject nextBack;

	void Start() {
		if (perminant) {
			DontDestroyOnLoad (gameObject);
			SkullptorScript.theSkullptor.menuClouds.Add (gameObject);
		}

		if (firstOne) {
			GenerateNext ();
		}
	}

	void FixedUpdate () {
		if (!SkullptorScript.theSkullptor.gamePaused && !SkullptorScript.theSkullptor.gameFroze) {
			if (driftRate > 0) {
				// A positive driftRate moves a piece left, and it is removed once its x passes
				// minus one full sprite width.
				if (transform.position.x < -(GetComponent<SpriteRenderer> ().bounds.extents.x * 2)) {
					nextBack.GetComponent<DriftScript> ().GenerateNext ();
					Destroy (gameObject);
				} else {
					transform.position = new Vector3 (transform.position.x - driftRate, transform.position.y, transform.position.z);
				}
			} else {
				// A negative driftRate moves a piece right, so the removal edge is plus one full
				// sprite width.
				if (transform.position.x > (GetComponent<SpriteRenderer> ().bounds.extents.x * 2)) {
					nextBack.GetComponent<DriftScript> ().GenerateNext ();
					Destroy (gameObject);
				} else {
					transform.position = new Vector3 (transform.position.x - driftRate, transform.position.y, transform.position.z);
				}
			}
		}
	}

	public void GenerateNext() {

		// Pieces after the first are offset by one drift step, so they line up with the piece that
		// is moving. For example, a first piece at x 0 that is 10 wide places the next piece at
		// exactly 10.
		float startAdjust = driftRate;
		if (firstOne) {
			startAdjust = 0;
		}

		float adjustedStart = transform.position.x - startAdjust + (GetComponent<SpriteRenderer>().bounds.extents.x*2);
		if (driftRate < 0) {
			adjustedStart = transform.position.x + startAdjust - (GetComponent<SpriteRenderer>().bounds.extents.x*2);
		}
		nextBack = Instantiate (gameObject, new Vector3 (adjustedStart, transform.position.y, transform.position.z), Quaternion.identity);
		nextBack.GetComponent<DriftScript> ().perminant = perminant;
		// Start runs after this assignment, so the copy does not chain-generate a piece of its
		// own.
		nextBack.GetComponent<DriftScript> ().firstOne = false;
	}
}
