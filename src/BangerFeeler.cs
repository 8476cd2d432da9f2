/*
 * Trigger feeler for the Banger: each collider staying in its trigger decides whether the beetle
 * attacks or turns. Attacks are a random slam or throw, run through the AIControlScript
 * coroutines.
 */
using UnityEngine;

public class BangerFeeler : AISenseScript {

	void OnTriggerStay2D (Collider2D col) {
		if(col.GetComponent<HadoScript>()) {
			MyAttack(col);
		} if (!col.transform.root.GetComponent<SteadyBeetCon>() && !Physics2D.OverlapCircle(transform.root.position, 0.5f, (1 << SkullptorScript.LAYER_HAZARD) | (1 << SkullptorScript.LAYER_NONSOLID_HAZARD) | (1 << SkullptorScript.LAYER_FEELER_TROUBLE) | (1 << SkullptorScript.LAYER_ARENABOUNDS)) && !col.transform.root.gameObject.GetComponent<HadoScript>() && col.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS) {
			myBrain.Turning();
		} else if (col.transform.root.GetComponent<SteadyBeetCon>()) {
			if(!col.transform.root.GetComponent<SteadyBeetCon>().cpuEnemy) {
				MyAttack(col);
			}
			else if(col.transform.root.GetComponent<SteadyBeetCon>().cpuEnemy){
				myBrain.Turning();
			}
		}
	}

	public override void MyAttack(Collider2D col) {
		if(myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING && !attackCooling) {
			if(myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING && !attackCooling) {
				// Even odds of slam or throw; the coroutine is started on this feeler, not on the
				// brain.
				int attackChoice = UnityEngine.Random.Range(0, 2);
				if(attackChoice == 1) {
					StartCoroutine(myBrain.MySlam());
				}
				else if(attackChoice == 0) {
					StartCoroutine(myBrain.MyThrow());
				}
				StartCoroutine(AttackCooler());
			}
		}
	}

}
