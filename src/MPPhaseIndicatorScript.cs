/*
 * Drives a phase indicator animator. Each call fires a steady trigger and a transition trigger
 * together, for either the on state or the off state.
 */
using UnityEngine;

public class MPPhaseIndicatorScript : MonoBehaviour {

	Animator myAnim;

	void Awake () {
		myAnim = GetComponent<Animator> ();
	}

	public void TurnOn() {
		myAnim.SetTrigger ("SteadyOn");
		myAnim.SetTrigger ("TurnOn");
	}

	public void TurnOff() {
		myAnim.SetTrigger ("SteadyOff");
		myAnim.SetTrigger ("TurnOff");
	}
}
