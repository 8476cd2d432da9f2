using UnityEngine;
using System.Collections;

/// <summary>
/// Animates a colour value and writes it to a sprite material's colour property every frame. Three
/// routines set the animation: normal runs slow flickers, danger runs faster ones, and death runs a
/// single six-second fade to the off colour. The normal and danger routines start and stop by name,
/// so switching protocols stops whichever loop is running before the new one begins. Update is the
/// only place that writes to the material, so each routine only changes currentColor.
/// </summary>
public class FFlyLightManagerScript : MonoBehaviour {
	
	Color offColor = new Color(0.3764706f, 0.38039216f, 0.23137255f);
	Color onColor = new Color(0.9882353f, 1, 0.6039216f);
	Color currentColor = new Color(0.3764706f, 0.38039216f, 0.23137255f);

	Material targMat;

	bool brightning;

	void Awake() {
		targMat = GetComponent<SpriteRenderer> ().material;
		targMat.SetColor ("_FFlyReple", currentColor);
	}

	public void NormalProtocol() {
		// Both loops are stopped by name first. This works because they are started, and restart
		// themselves, by string name.
		StopCoroutine ("NormalProcess");
		StopCoroutine ("DangerProcess");
		currentColor = offColor;
		StartCoroutine ("NormalProcess");
	}


	public void DangerProtocol() {
		StopCoroutine ("NormalProcess");
		StopCoroutine ("DangerProcess");
		currentColor = offColor;
		StartCoroutine ("DangerProcess");
	}

	public void DeathProtocol() {
		StopCoroutine ("NormalProcess");
		StopCoroutine ("DangerProcess");
		currentColor = onColor;
		StartCoroutine ("DeathProcess");
	}

	IEnumerator NormalProcess() {

		float theTimer = 0;
		float shiftTime = 0.25f;

		// The normal flicker fades on over 0.25 s, holds for 0.25 s, fades off over 1 s, then
		// rests for 0.5 to 2.5 s.
		while (theTimer < shiftTime) {
			currentColor = Vector4.Lerp (offColor, onColor, theTimer / shiftTime);
			theTimer += Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds (0.25f);

		theTimer = 0;
		shiftTime = 1;
		while (theTimer < shiftTime) {
			currentColor = Vector4.Lerp (onColor, offColor, theTimer / shiftTime);
			theTimer += Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds (Random.Range(0.5f, 2.5f));

		// Starting by name again keeps the new run reachable by the string-based StopCoroutine.
		StartCoroutine ("NormalProcess");
	}

	IEnumerator DangerProcess() {

		float theTimer = 0;
		float shiftTime = 0.1f;

		// The danger flicker uses a shorter cycle: 0.1 s on, a 0.1 s hold, 0.3 s off, and a 0.25
		// to 0.75 s rest.
		while (theTimer < shiftTime) {
			currentColor = Vector4.Lerp (offColor, onColor, theTimer / shiftTime);
			theTimer += Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		theTimer = 0;
		shiftTime = 0.3f;
		while (theTimer < shiftTime) {
			currentColor = Vector4.Lerp (onColor, offColor, theTimer / shiftTime);
			theTimer += Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds (Random.Range(0.25f, 0.75f));

		StartCoroutine ("DangerProcess");
	}

	/// <summary>
	/// Unlike the other two routines, this one runs once and leaves the colour near off.
	/// </summary>
	IEnumerator DeathProcess() {
		
		float theTimer = 0;
		float shiftTime = 6f;

		while (theTimer < shiftTime) {
			currentColor = Vector4.Lerp (onColor, offColor, theTimer / shiftTime);
			theTimer += Time.deltaTime;
			yield return null;
		}
	}

	void Update () {
		targMat.SetColor ("_FFlyReple", currentColor);
	}
}
