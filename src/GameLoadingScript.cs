/*
 * Resets time scale, waits 3.5 seconds of scaled time, then asks the global SkullptorScript to
 * load the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameLoadingScript : MonoBehaviour {

    void Awake()
    {
        Time.timeScale = 1;
    }

	void Start () {
        StartCoroutine(ToMainMenu());

    }
	
	IEnumerator ToMainMenu()
    {
        yield return new WaitForSeconds(3.5f);
        SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_MAIN);
    }
}
