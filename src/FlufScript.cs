/*
 * Picks a random animation variant, then attaches to the terrain segment under an offset point. It
 * removes itself once that segment is gone or damaged.
 */
using UnityEngine;

public class FlufScript : MonoBehaviour {

	TerrainScript mySeg;

	public Vector3 terrainCenterOffset;

	public int variantAmount;

	void Awake() {

		int randVariant = Random.Range (0, variantAmount);
		// The integer Range excludes variantAmount, so the variants run from 0 to variantAmount
		// minus one.
		GetComponent<Animator> ().SetFloat ("Variant", randVariant);

		foreach (Collider2D hit in Physics2D.OverlapPointAll(transform.position + terrainCenterOffset)) {
			// The first hit whose root has a TerrainScript wins. If there is no such hit, polling
			// never starts and the object stays.
			if (hit.transform.root.gameObject.GetComponent<TerrainScript> ()) {

				mySeg = hit.transform.root.gameObject.GetComponent<TerrainScript> ();

				InvokeRepeating ("CheckSegment", .1f, .1f);
				return;
			}
		}
		return;
	}


	void CheckSegment() {
		if (mySeg == null) {
			Destroy (gameObject);
		} else if (mySeg.hitPoints < 3) {
			Destroy (gameObject);
		}
	}
}
