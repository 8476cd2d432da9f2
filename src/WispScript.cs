/*
 * A wisp hazard that moves around a rectangle. Awake turns the bounds into absolute limits around
 * the start position. Update turns the wisp clockwise when it passes the limit for its current
 * direction. FixedUpdate sets its velocity to the direction plus a sideways drift whose sign flips
 * every 1.5 seconds. When ready and touched by a non-feeler beetle collider, it calls WispAttack
 * and then recharges for 6 to 8 seconds, showing "Ready" as false on the Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WispScript : MonoBehaviour {
	#region Variables
	private bool ready = true;
	public float leftBound = 4;
	public float rightBound = 4;
	public float upBound;
	public float downBound;
	private Animator myAnim;
	private Rigidbody2D myBody;
	public Vector2 myDirection = Vector2.zero;
	private float mySpeed = 2f;
	private float driftVal = 0.1f;
	private float finalLeftBound;
	private float finalRightBound;
	private float finalUpBound;
	private float finalDownBound;
	private Vector2 myDrift;
	#endregion

	#region Methods

	#region Core
	void Awake() {
		myAnim = GetComponent<Animator>();
		myAnim.SetBool("Ready", ready);
		myBody = GetComponent<Rigidbody2D>();
		if (myDirection == Vector2.zero) {
			myDirection = Vector2.left;
		}
		Vector2 basePos = transform.position;
		// Starting at (10, 0) with the default bounds gives a left limit of 6 and a right limit of
		// 14; up and down default to 0, so the vertical limits sit at the start height.
		finalLeftBound = basePos.x - leftBound;
		finalRightBound = basePos.x + rightBound;
		finalUpBound = basePos.y + upBound;
		finalDownBound = basePos.y - downBound;
		StartCoroutine(Drift());
	}



	void Update() {
		// Directions are compared exactly with unit vectors, so any other direction never triggers
		// a turn.
		if (myDirection == Vector2.left) {
			if (transform.position.x <= finalLeftBound) {
				TurnClockwise();
			}
		} else if (myDirection == Vector2.right) {
			if (transform.position.x >= finalRightBound) {
				TurnClockwise();
			}
		} else if (myDirection == Vector2.up) {
			if (transform.position.y >= finalUpBound) {
				TurnClockwise();
			}
		} else if (myDirection == Vector2.down) {
			if (transform.position.y <= finalDownBound) {
				TurnClockwise();
			}
		}
	}

	void FixedUpdate() {
		// The drift runs across the direction of travel; for example, moving left with driftVal
		// 0.1 gives a velocity of (-1, 0.1) * 2 = (-2, 0.2).
		if (myDirection.x != 0) {
			myDrift = new Vector2(0, driftVal);
		} else {
			myDrift = new Vector2(driftVal, 0);
		}
		myBody.velocity = (myDirection + myDrift) * mySpeed;
	}
	#endregion

	#region Graphics
	#endregion

	#region Mechanics
	void OnTriggerStay2D(Collider2D col) {
		if (ready && (col.transform.root.GetComponent<SteadyBeetCon>())) {
			if (col.gameObject.layer != SkullptorScript.LAYER_FEELER) {
				SteadyBeetCon beetle = col.transform.root.GetComponent<SteadyBeetCon>();
				if (!beetle.wispd) {
					// A squared speed below 10000 means a speed below 100; already wisped or
					// boss-immune beetles are skipped.
					if (beetle.GetComponent<Rigidbody2D>().velocity.sqrMagnitude < 10000f && !beetle.arenaBossImmunity) {
						beetle.WispAttack(myDirection);
						StartCoroutine(Recharge());
					}
				}
			}
		}
	}

	IEnumerator Drift () {
		// The first call flips the sign at once, so the drift starts at -0.1 and then alternates
		// every 1.5 seconds.
		driftVal = -driftVal;
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(Drift());
	}

	IEnumerator Recharge() {
		ready = false;
		myAnim.SetBool("Ready", ready);
		// The float Random.Range includes both ends, so the recharge lasts anywhere from 6 to 8
		// seconds.
		yield return new WaitForSeconds(Random.Range(6f, 8f));
		ready = true;
		myAnim.SetBool("Ready", ready);
	}
	#endregion

	#region Mods
	/// <summary>
	/// Turning left to up to right to down and back to left traces the rectangle clockwise from the
	/// starting leg.
	/// </summary>
	void TurnClockwise() {
		if (myDirection == Vector2.left) {
			myDirection = Vector2.up;
		} else if (myDirection == Vector2.up) {
			myDirection = Vector2.right;
		} else if (myDirection == Vector2.right) {
			myDirection = Vector2.down;
		} else if (myDirection == Vector2.down) {
			myDirection = Vector2.left;
		}
	}

	/// <summary>
	/// Collapses the rectangle to a zero-width column reaching 8 units below the current position,
	/// so the wisp turns onto its downward leg within a few frames and then moves up and down that
	/// column; FabLifespan destroys it after 6 seconds.
	/// </summary>
	public void FabricatorProtocol() {
		finalLeftBound = transform.position.x;
		finalRightBound = transform.position.x;
		finalUpBound = transform.position.y;
		finalDownBound = transform.position.y - 8;
		StartCoroutine (FabLifespan ());
	}

	IEnumerator FabLifespan() {
		yield return new WaitForSeconds (6f);
		Destroy (gameObject);
	}
	#endregion
	#endregion
}
