/*
 * Plays the tutorial checklist sound when this objective object is destroyed.
 */
using UnityEngine;

public class TutorialObjectiveScript : MonoBehaviour {

	void OnDestroy () {
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
    }
}
