/*
 * Grows the object's scale by 2 units per second on each axis, with x moving away from zero so a
 * mirrored sprite keeps its flip.
 */
using UnityEngine;

public class GrowthScript : MonoBehaviour {

	float growthRate = 2;

	void Update () {

		float directionAdjust = 1;
		if (transform.localScale.x < 0) {
			directionAdjust = -1;
		}

		transform.localScale += (new Vector3 (growthRate * directionAdjust, growthRate, growthRate) * Time.deltaTime);
		
	}
}
