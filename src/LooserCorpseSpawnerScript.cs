using UnityEngine;

/// <summary>
/// Places the corpse of one loser, skipping the winner's slot.
/// </summary>
public class LooserCorpseSpawnerScript : MonoBehaviour {

	public int looserNumber;

	private int playerNumber;

	// Use this for initialization
	void Awake () {
		GetComponent<SpriteRenderer> ().enabled = false;

		//Convert looser number to player number, taking into account the winner colour would pull the wrong corpse
		if (looserNumber >= SkullptorScript.theSkullptor.multiplayerWinner) {
			playerNumber = looserNumber + 1;
		} else {
			playerNumber = looserNumber;
		}

		// Inactive players get no corpse and the marker is removed.
		if (SkullptorScript.theSkullptor.pActive[playerNumber]) {
			Instantiate (SkullptorScript.theSkullptor.beetCorpse, transform.position, Quaternion.identity).GetComponent<CorpseScript>().ActivateCorpse (SkullptorScript.theSkullptor.pColor [playerNumber]);
		} else {
			Destroy (gameObject);
		}
	}
}
