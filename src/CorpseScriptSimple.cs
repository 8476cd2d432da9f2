/*
 * Keeps an animator's Grounded flag in step with a short horizontal line test just below the
 * object. The test runs every physics step against several terrain layers. The flag is set on
 * landing and cleared when nothing is under the line.
 */
using UnityEngine;

public class CorpseScriptSimple : MonoBehaviour {

	Animator myAnim;
	Rigidbody2D myBody;

	int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND;
	int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL;
	int enviroLayerCheck = 1 << SkullptorScript.LAYER_HAZARD;
	int beetLayerCheck = 1 << SkullptorScript.LAYER_BUG;

	bool grounded;

	int myGroundLayermask;

	void Awake () {
		myAnim = GetComponent<Animator> ();
		myBody = GetComponent<Rigidbody2D> ();

		// The ground test hits ground, wall, hazard, bug and misc-terrain layers, so a corpse can
		// rest on any of them.
		myGroundLayermask = groundLayerCheck | wallLayerCheck | enviroLayerCheck | beetLayerCheck | 1 << SkullptorScript.LAYER_MISC_TERRAIN; 
	}

	void FixedUpdate() {
		// The test line is 0.6 wide and sits 0.6 below the centre.
		Vector2 testStart = new Vector2 (transform.position.x - 0.3f, transform.position.y - 0.6f);
		Vector2 testEnd = new Vector2 (transform.position.x + 0.3f, transform.position.y - 0.6f);
		Debug.DrawLine (testStart, testEnd);

		if (Physics2D.Linecast (testStart, testEnd, myGroundLayermask).collider != null) {
			// Landing runs only on the step where contact begins, not on every step while the
			// object is grounded.
			if (!grounded) {
				Landing (myBody.velocity.y);
			}
		} else {
			myAnim.SetBool ("Grounded", false);
			grounded = false;
		}
		
	}

	void Landing(float landingForce) {
		myAnim.SetBool ("Grounded", true);
		grounded = true;
	}
}
