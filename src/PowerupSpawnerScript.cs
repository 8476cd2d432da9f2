/*
 * Spawns powerups of type fixedPowerup at this point. After removing its marker sprite it may
 * spawn one at once, then scales the interval and odds by the match's powerup frequency and rolls
 * every powerupRate seconds. A spawn is skipped while the previous powerup still exists.
 */
using UnityEngine;

public class PowerupSpawnerScript : MonoBehaviour {

	public float powerupRate = 30.0f;
	public float powerupChance = 50.0f;

	public int fixedPowerup;

	public Vector2 drection = Vector2.zero;

	public bool spawnAtStart;

	private GameObject myPowerup;

	// Use this for initialization
	void Awake () {
		Destroy(GetComponent<SpriteRenderer> ());

		if (spawnAtStart) {
			SpawnPowerup ();
		}

		// With the defaults, rare becomes every 60 s at 25% and constant becomes every 15 s at
		// 100%.
		if (SkullptorScript.theSkullptor.mpPowerupFreq == SkullptorScript.PUP_FREQ_RARE) { //Pups - Rare
			powerupRate *= 2.0f;
			powerupChance /= 2.0f;
		} else if (SkullptorScript.theSkullptor.mpPowerupFreq == SkullptorScript.PUP_FREQ_CONSTANT) {
			powerupRate /= 2.0f;
			powerupChance *= 2.0f;
		}

		InvokeRepeating ("RollForPower", powerupRate, powerupRate);
	}

	void RollForPower(){
		if (Random.Range (0.0f, 100.0f) <= powerupChance) {
			SpawnPowerup ();
		}
	}

	void SpawnPowerup(){
		// Unity reports a destroyed powerup as null, so a new one can spawn once the old one is
		// picked up or expires.
		if (myPowerup == null) {
			myPowerup = SkullptorScript.theSkullptor.SpawnPowerup (fixedPowerup, transform.position, drection);
		}
	}

}
