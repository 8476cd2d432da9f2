/*
 * Starting 2.5 s after Start and then every 2.5 s, spawns a petal at a random x across this
 * sprite's width, at its height and z 0.
 */
using UnityEngine;

public class FallingPetalGenScript : MonoBehaviour {

	public Transform petalClass;

	void Start () {
		InvokeRepeating ("SpawnPetal", 2.5f, 2.5f);
	}

	void SpawnPetal() {
		float spawnAt = Random.Range (transform.position.x - GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.x + GetComponent<SpriteRenderer> ().bounds.extents.x);
		Instantiate (petalClass, new Vector3 (spawnAt, transform.position.y, 0), Quaternion.identity);
	}


}
