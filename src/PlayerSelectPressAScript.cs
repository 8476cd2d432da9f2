/*
 * Mirrors whether one player slot is active onto this object's Animator "Pressed" flag, polling
 * every 0.01 s from Start.
 */
using UnityEngine;

public class PlayerSelectPressAScript : MonoBehaviour {
	public int playerNumber;

	void Start(){
		// playerNumber is 1-based and maps to pActive index 0 to 3; any other value starts no
		// polling, so the flag is never set.
		if (playerNumber == 1) {
			InvokeRepeating ("p1Checker", 0.01f, 0.01f);
		} else if (playerNumber == 2) {
			InvokeRepeating ("p2Checker", 0.01f, 0.01f);
		} else if (playerNumber == 3) {
			InvokeRepeating ("p3Checker", 0.01f, 0.01f);
		} else if (playerNumber == 4) {
			InvokeRepeating ("p4Checker", 0.01f, 0.01f);
		}
	}

	void p1Checker(){
		this.GetComponent<Animator> ().SetBool ("Pressed", SkullptorScript.theSkullptor.pActive [0]);
	}
	void p2Checker(){
		this.GetComponent<Animator> ().SetBool ("Pressed", SkullptorScript.theSkullptor.pActive [1]);
	}
	void p3Checker(){
		this.GetComponent<Animator> ().SetBool ("Pressed", SkullptorScript.theSkullptor.pActive [2]);
	}
	void p4Checker(){
		this.GetComponent<Animator> ().SetBool ("Pressed", SkullptorScript.theSkullptor.pActive [3]);
	}

}
