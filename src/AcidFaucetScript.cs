/*
 * Spawns falling acid just below itself in repeated random bursts, and links itself to a
 * TerrainScript found at its root position so that object can reference it. Rupture drops one last
 * blob and removes the faucet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcidFaucetScript : MonoBehaviour
{

	public float acidSpacer = 0.25f;
	float pumpAnimTime = 0.68f;

	public GameObject fallingAcid;

	// Use this for initialization
	void Awake ()
	{
		//get closest item with terrain script
		//set as parent
		Collider2D[] overlaps = Physics2D.OverlapPointAll (transform.root.position);
		for (int i = 0; i < overlaps.Length; i++) {
			// Only the first overlap whose root has a TerrainScript is linked; the rest are
			// ignored.
			if (overlaps [i].transform.root.gameObject.GetComponent<TerrainScript> ()) {
				overlaps [i].transform.root.gameObject.GetComponent<TerrainScript> ().attAcidPipe = this;
				return;
			}
		}
	}

	void Start ()
	{
		StartCoroutine (DropAcid ());
	}

	IEnumerator DropAcid ()
	{
		yield return new WaitForSeconds (Random.Range (1f, 4f));

		//drop random amount 1-4
		int acidAmount = Random.Range (1, 5);

		// The int overload of Random.Range excludes 5, so each burst holds 1 to 4 drops, each
		// spawned once the pump animation time has passed.
		for (int i = 0; i < acidAmount; i ++) {
		
			yield return new WaitForSeconds (acidSpacer);
			GetComponent<Animator> ().SetTrigger ("Pump");

			yield return new WaitForSeconds (pumpAnimTime);

			AcidDrop ();
		}


		StartCoroutine (DropAcid ());
	}

	void AcidDrop ()
	{
		Instantiate (fallingAcid, transform.position + new Vector3 (0, -0.6f, 0), Quaternion.identity);
	}

	public void Rupture ()
	{
		AcidDrop ();
		Destroy (gameObject);
	}
}
