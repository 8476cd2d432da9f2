/*
 * Fades a sprite in from transparent, holds it, fades it out, and then destroys the object. Alpha
 * is set to zero in Awake, so nothing flashes before the fade-in begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeInOutScript : MonoBehaviour {

	SpriteRenderer myRender;

	public float fadeInTime = 4;
	public float holdTime = 2;
	public float fadeOutTime = 5;

	public float maxAlpha = 1;

	// Use this for initialization
	void Awake () {
		myRender = GetComponent<SpriteRenderer> ();

		myRender.color = new Color (myRender.color.r, myRender.color.g, myRender.color.b, 0);

		StartCoroutine (Fadespan ());
	}

	IEnumerator Fadespan() {

		float theTimer = 0;
		while (theTimer < fadeInTime) {
			// RGB is read again each frame, so only alpha is animated and colour changes made
			// elsewhere persist. With maxAlpha 0.5 and fadeInTime 4, alpha is 0.25 at 2 s.
			myRender.color = Vector4.Lerp (new Vector4 (myRender.color.r, myRender.color.g, myRender.color.b, 0), 
				new Vector4 (myRender.color.r, myRender.color.g, myRender.color.b, maxAlpha), theTimer / fadeInTime);
			theTimer += Time.deltaTime;
			yield return null;
		}

		// The hold starts from the alpha reached on the last fade frame, which can stop just short
		// of maxAlpha.
		yield return new WaitForSeconds (holdTime);

		theTimer = 0;
		while (theTimer < fadeOutTime) {
			myRender.color = Vector4.Lerp (new Vector4 (myRender.color.r, myRender.color.g, myRender.color.b, maxAlpha), 
				new Vector4 (myRender.color.r, myRender.color.g, myRender.color.b, 0), theTimer / fadeOutTime);
			theTimer += Time.deltaTime;
			yield return null;
		}

		// A fadeOutTime of zero skips the loop, and the object is destroyed at once.
		Destroy (gameObject);
	}
}
