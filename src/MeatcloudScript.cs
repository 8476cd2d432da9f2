using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks a random cloud animation frame from a table of 16 slots. Each slot is marked disused,
/// normal or weird. Weird slots can be chosen only on a 1-in-1000 roll, and only if at least one
/// slot is marked weird. Otherwise a normal slot is chosen uniformly. The chosen slot index is
/// passed to the animator as the Value integer.
/// </summary>
public class MeatcloudScript : MonoBehaviour {

	const int CLOUD_DISUSED = 0;
	const int CLOUD_NORMAL = 1;
	const int CLOUD_WEIRD = 2;

	int[] cloudSettings = new int[16];

	void Awake () {

		cloudSettings [0] = CLOUD_NORMAL;
		cloudSettings [1] = CLOUD_NORMAL;
		cloudSettings [2] = CLOUD_NORMAL;
		cloudSettings [3] = CLOUD_NORMAL;
		cloudSettings [4] = CLOUD_NORMAL;
		cloudSettings [5] = CLOUD_NORMAL;
		cloudSettings [6] = CLOUD_NORMAL;
		cloudSettings [7] = CLOUD_NORMAL;
		cloudSettings [8] = CLOUD_NORMAL;
		cloudSettings [9] = CLOUD_NORMAL;
		cloudSettings [10] = CLOUD_NORMAL;
		cloudSettings [11] = CLOUD_NORMAL;
		cloudSettings [12] = CLOUD_NORMAL;
		cloudSettings [13] = CLOUD_NORMAL;
		cloudSettings [14] = CLOUD_NORMAL;
		cloudSettings [15] = CLOUD_NORMAL;

		List<int> possibleClouds = new List<int>();
		List<int> possibleWeirdness = new List<int>();

		// The slot index itself is stored, so a list position maps back to an animator value from
		// 0 to 15. Disused slots are left out of both lists.
		for (int i = 0; i < cloudSettings.Length; i++) {
			if (cloudSettings [i] == CLOUD_NORMAL) {
				possibleClouds.Add (i);
			} else if (cloudSettings [i] == CLOUD_WEIRD) {
				possibleWeirdness.Add (i);
			}
		}

		// Range(0, 1000) returns an integer from 0 to 999, so the roll succeeds with a chance of 1
		// in 1000.
		if (Random.Range (0, 1000) == 0 && possibleWeirdness.Count > 0) {
			GetComponent<Animator> ().SetInteger ("Value", possibleWeirdness [Random.Range (0, possibleWeirdness.Count)]);
		} else {
			// The fallback needs at least one normal slot, or the index range is empty.
			GetComponent<Animator> ().SetInteger ("Value", possibleClouds [Random.Range (0, possibleClouds.Count)]);
		}

	}
}
