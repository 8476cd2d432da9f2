/*
 * Makes a sprite's material pulse back and forth between two colours on a repeating cycle. One
 * sweep takes shiftTime seconds each way, and the cycle then restarts itself. The alpha of both
 * colours tracks the renderer's own colour alpha each frame, so fades done elsewhere carry through
 * into the pulse.
 */
using UnityEngine;
using System.Collections;

public class ColorPulseScript : MonoBehaviour {

	SpriteRenderer myRend;
	public float shiftTime = 0.8f;

	public Color baseColor;
	public Color colorOne;
	public Color colorTwo;

	void Awake() {
		myRend = GetComponent<SpriteRenderer> ();
		myRend.material.SetColor ("_Base", baseColor);
		StartCoroutine (ColorShift ());
	}

	IEnumerator ColorShift() {

		float theTimer = 0;

		while (theTimer < shiftTime) {
			// The alpha is re-read every frame, so a fade applied to the renderer during the sweep
			// shows up right away.
			colorOne = new Color (colorOne.r, colorOne.g, colorOne.b, myRend.color.a);
			colorTwo = new Color (colorTwo.r, colorTwo.g, colorTwo.b, myRend.color.a);
			myRend.material.SetColor ("_Reple", Vector4.Lerp (colorOne, colorTwo, theTimer / shiftTime));
			theTimer += Time.deltaTime;
			yield return null;
		}

		theTimer = 0;

		while (theTimer < shiftTime) {
			colorOne = new Color (colorOne.r, colorOne.g, colorOne.b, myRend.color.a);
			colorTwo = new Color (colorTwo.r, colorTwo.g, colorTwo.b, myRend.color.a);
			// The second sweep runs back from colorTwo to colorOne, using the same timer range.
			myRend.material.SetColor ("_Reple", Vector4.Lerp (colorTwo, colorOne, theTimer / shiftTime));
			theTimer += Time.deltaTime;
			yield return null;
		}

		StartCoroutine (ColorShift ());
	}
}
