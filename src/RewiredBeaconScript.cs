/*
 * Waits frame by frame, logging as it waits, until the SkullptorScript singleton exists. It then
 * gives the singleton this object's Rewired InputManager.
 */
using UnityEngine;
using System.Collections;
using Rewired;

public class RewiredBeaconScript : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        StartCoroutine(WaitForSkullptor());
	}

    IEnumerator WaitForSkullptor () {
        while (SkullptorScript.theSkullptor == null) {
            Debug.Log("Waiting for skullptor.");
            yield return null;
        }

        Debug.Log(SkullptorScript.theSkullptor);

        SkullptorScript.theSkullptor.activeRewiredObject = GetComponent<InputManager>();
    }

}
