using UnityEngine;

/// <summary>
/// Passes its strength and player colour to the animator as integer parameters when created.
/// </summary>
public class HitFlashScript : DecorationLifespanScript {

	public int strength;
	public int playerColor;

	// Use this for initialization
	void Awake () {
		GetComponent<Animator> ().SetInteger ("Strength", strength);
		GetComponent<Animator> ().SetInteger ("PlayerColor", playerColor);
	}
}
