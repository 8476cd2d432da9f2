/*
 * A ground-only AI variant. Its slam and throw press the horn up or down for a random 0.001–0.1 s,
 * then release it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BangerControl : AIControlScript {

	/// <summary>
	/// Awake runs before the base Start, so canFly is already false before anything reads it.
	/// </summary>
	void Awake () {
		canFly = false;
	}

	public override IEnumerator MySlam()
    {
		float timeToPress = UnityEngine.Random.Range(0.001f, 0.1f);
		myScript.HornUpPress();
		yield return new WaitForSeconds(timeToPress);
		myScript.ReleaseHornUp();
    }

	public override IEnumerator MyThrow()
    {
		float timeToPress = UnityEngine.Random.Range(0.001f, 0.1f);
		myScript.HornDownPress();
		yield return new WaitForSeconds(timeToPress);
		myScript.ReleaseHornDown();
    }
}
