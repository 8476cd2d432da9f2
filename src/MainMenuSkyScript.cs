/*
 * Sets the animator's Halloween flag when the local clock falls on one fixed calendar day, or
 * before 07:00 on the day after it.
 */
using UnityEngine;

public class MainMenuSkyScript : MonoBehaviour {

	void Awake () {
		if ((System.DateTime.Now.Month == 10 && System.DateTime.Now.Day == 31) ||
			(System.DateTime.Now.Month == 11 && System.DateTime.Now.Day == 1 && System.DateTime.Now.Hour < 7)) {
			GetComponent<Animator> ().SetBool ("Halloween", true);
		}
	}

}
