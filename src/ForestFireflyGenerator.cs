/*
 * Fills the view with night effects from three independent self-restarting loops, all centred on
 * the main camera. Fireflies come in bursts, moonlight patches appear in steady batches, and moon
 * beams are spawned one at a time. Fireflies and moonlight patches are parented to this object,
 * while beams are not. The camera is fetched once in Start from the shared manager, which
 * therefore has to be ready by then.
 */
using UnityEngine;
using System.Collections;

public class ForestFireflyGenerator : MonoBehaviour {

	public GameObject fireLight;
	public GameObject moonlight;
	Camera theCamera;
	public GameObject moonBeam;

	void Start () {
		theCamera = SkullptorScript.theSkullptor.theCamera.GetComponent<Camera> ();
		StartCoroutine (Fireflash ());
		StartCoroutine (Moonflash());
		StartCoroutine (Moonbeam ());
	}

	IEnumerator Fireflash() {
		yield return new WaitForSeconds (Random.Range (3f, 4f));

		// The integer Range excludes 13, so each burst makes 1 to 12 fireflies. Bursts come every
		// 3 to 4 seconds.
		int amountToMake = Random.Range (1, 13);

		for (int i = 0; i < amountToMake; i++) {
			FireflyPoint ();
		}

		StartCoroutine (Fireflash ());
	}

	void FireflyPoint() {
		
		Vector2 centerCheck = (Vector2)theCamera.transform.position;

		// Fireflies land in a 30 by 30 square centred on the camera.
		float randX = Random.Range (centerCheck.x - 15, centerCheck.x + 15);
		float randY = Random.Range (centerCheck.y - 15, centerCheck.y + 15);

		Vector2 spawnPos = new Vector2 (randX, randY);

		GameObject firefly = Instantiate (fireLight, spawnPos, Quaternion.identity);
		firefly.transform.parent = transform;
	}

	IEnumerator Moonflash() {
		// Moonlight starts immediately with 5 to 9 patches, then repeats every 0.5 to 1.5 seconds.
		int amountToMake = Random.Range (5, 10);

		for (int i = 0; i < amountToMake; i++) {
			MoonlightPoint ();
		}

		yield return new WaitForSeconds (Random.Range (0.5f, 1.5f));

		StartCoroutine (Moonflash ());
	}

	void MoonlightPoint() {

		Vector2 centerCheck = (Vector2)theCamera.transform.position;

		// Moonlight patches use a wider square than fireflies, 40 by 40 around the camera.
		float randX = Random.Range (centerCheck.x - 20, centerCheck.x + 20);
		float randY = Random.Range (centerCheck.y - 20, centerCheck.y + 20);

		Vector2 spawnPos = new Vector2 (randX, randY);

		GameObject moonlightPatch = Instantiate (moonlight, spawnPos, Quaternion.identity);
		moonlightPatch.transform.parent = transform;
	}

	IEnumerator Moonbeam() {
		yield return new WaitForSeconds (Random.Range (1f, 10f));

		Vector2 centerCheck = (Vector2)theCamera.transform.position;
		float randX = Random.Range (centerCheck.x - 20, centerCheck.x + 20);
		// Beams follow the camera only horizontally, and y is fixed at 0.
		Instantiate (moonBeam, new Vector3 (randX, 0, 0), Quaternion.identity);

		StartCoroutine (Moonbeam ());
	}
}
