/*
 * On spawn it picks a random animator Value and finds the terrain segment under its root position.
 * It marks that segment for a big splosion with a 1 in 21 chance and for a small one otherwise. It
 * then checks every 0.1 seconds and destroys itself once the segment is gone or has fewer than 3
 * hit points.
 */
using UnityEngine;

public class WidgetScript : MonoBehaviour {
	private int maxVal = 3;
	private TerrainScript mySeg;

	void Awake () {
		// The integer Random.Range excludes its upper bound, so maxVal + 1 makes values 0 to 3
		// possible.
		GetComponent<Animator> ().SetInteger ("Value", Random.Range (0, maxVal + 1));
		Collider2D[] segCont = Physics2D.OverlapPointAll (transform.root.position);
		foreach (Collider2D segCol in segCont) {
			if (segCol.transform.root.gameObject.GetComponent<TerrainScript> ()) {
				if (Random.Range (0, 21) == 0) {
					segCol.transform.root.gameObject.GetComponent<TerrainScript> ().bigSpload = true;
				} else {
					segCol.transform.root.gameObject.GetComponent<TerrainScript> ().smallSpload = true;
				}
				mySeg = segCol.transform.root.gameObject.GetComponent<TerrainScript> ();
				InvokeRepeating ("CheckSegment", 0.1f, 0.1f);
				// Only the first terrain segment found is used; if none is found, no check is
				// scheduled and the widget stays.
				break;
			}
		}
	}

	void CheckSegment() {
		if (mySeg == null) {
			Destroy (gameObject);
		} else {
			if (mySeg.hitPoints < 3) {
				Destroy (gameObject);
			}
		}
	}
}
