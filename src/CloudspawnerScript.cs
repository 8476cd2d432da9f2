/*
 * Spawns a cloud from a hidden marker after a random delay, then repeats forever. Each cloud is
 * placed at a random height around the marker and gets a randomised horizontal speed. The speed is
 * written into the spawned object's MindlessMoverScript, so spawnObject must carry that component.
 * The flyLeft flag only sets the direction sign once, in Awake.
 */
using UnityEngine;
using System.Collections;

public class CloudspawnerScript : MonoBehaviour {

	public float cloudSpeed = 0.01f;
	public float speedVariation;

	public float timeMin = 30;
	public float timeMax = 90;

	public float heightVariation = 3;

	public bool flyLeft;
	float directionMod = 1;

	public bool flipX;

	public GameObject spawnObject;

	void Awake() {

		// The marker's own sprite is only an editor aid, so it is hidden at runtime.
		GetComponent<SpriteRenderer> ().enabled = false;

		if (flyLeft) {
			directionMod = -1;
		}
	}

	void Start () {
		StartCoroutine (SpawnCloud ());
	}

	IEnumerator SpawnCloud() {
		
		yield return new WaitForSeconds (Random.Range(timeMin, timeMax));

		float heightAdjust = Random.Range (-heightVariation, heightVariation);

		GameObject theCloud = Instantiate (spawnObject, new Vector3 (transform.position.x, transform.position.y + heightAdjust), Quaternion.identity);
		// The speed is kept positive so that only directionMod sets the direction. With cloudSpeed
		// 0.01, speedVariation 0.02 and a roll of -0.015, the result is -0.005, which is raised to
		// a near-zero positive value, so that cloud barely moves.
		float thisSpeed = cloudSpeed + Random.Range (-speedVariation, +speedVariation);

		if (thisSpeed <= 0) {
			thisSpeed = 0.000000000000000001f;
		}

		theCloud.GetComponent<MindlessMoverScript> ().xSpeed = thisSpeed*directionMod;
		if (flipX) {
			// This replaces the prefab's own scale with a horizontally mirrored unit scale.
			theCloud.transform.localScale = new Vector3 (-1, 1, 1);
		}

		// Each pass starts a fresh coroutine, which gives another random delay before the next
		// cloud.
		StartCoroutine (SpawnCloud ());
	}
	
}
