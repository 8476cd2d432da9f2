/*
 * Hitbox that registers itself with its root SteadyBeetCon as haRush, takes the owner's four
 * energy colours, and deactivates in Awake so it stays off until something enables it. While it is
 * on, any other beetle that enters with a non-feeler collider gets ApplyAttack along the owner's
 * normalized velocity, which is zero when the owner is still.
 */
using UnityEngine;

public class HadoRushFieldScript : MonoBehaviour {

	private SteadyBeetCon myBeet;

	void Awake() {
		myBeet = transform.root.GetComponent<SteadyBeetCon>();
		myBeet.haRush = gameObject;
		GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", SkullptorScript.theSkullptor.nrgColorList[myBeet.playerColor][0]);
		GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", SkullptorScript.theSkullptor.nrgColorList[myBeet.playerColor][1]);
		GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", SkullptorScript.theSkullptor.nrgColorList[myBeet.playerColor][2]);
		GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", SkullptorScript.theSkullptor.nrgColorList[myBeet.playerColor][3]);
		gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D col) {
		SteadyBeetCon hitBeet = col.transform.root.GetComponent<SteadyBeetCon>();
		if(hitBeet != null && hitBeet != myBeet && col.gameObject.layer != SkullptorScript.LAYER_FEELER) {
			hitBeet.ApplyAttack(1, 1, 1, 1, myBeet.myBody.velocity.normalized, myBeet, true);
		}
	}

}
