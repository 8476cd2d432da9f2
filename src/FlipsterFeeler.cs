/*
 * Handles trigger contacts passed in from a separate child collider. Hado objects prompt an
 * attack, and non-CPU bugs prompt one while the flipster is off the ground and not flipping. CPU
 * enemies, obstacles, or an arena edge it faces cause a turn.
 */
using UnityEngine;









public class FlipsterFeeler : AISenseScript

{

	public void TriggerProccesor (Collider2D col)

	{

		if (col.GetComponent<HadoScript>())

		{

			MyAttack (col);

		}

		// disqualify non players here with out relying on the layer mask

		if (col.transform.root.GetComponent<SteadyBeetCon> () == null)

		{

			// Hado, arena-bounds and wind contacts cause no turn unless the flipster is within one
			// unit of the camera's left or right limit and facing that edge.
			if (col.transform.root.gameObject.GetComponent<HadoScript>() == null && col.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS && col.gameObject.GetComponent<WindScript>() == null)

			{

				myBrain.Turning ();

			}

			else if (transform.position.x < SkullptorScript.theSkullptor.theCamera.limitLeft + 1 && myScript.theOrienter < 0 || transform.position.x > SkullptorScript.theSkullptor.theCamera.limitRight - 1 && myScript.theOrienter > 0)

			{

				myBrain.Turning();

			}

		}

		// if there is a player, find out if its not on my team an attack

		else

		{

			if (col.transform.root.GetComponent<SteadyBeetCon>().cpuEnemy == false && myScript.currentStance != SteadyBeetCon.STANCE_FLIP_DOWN && myScript.currentStance != SteadyBeetCon.STANCE_FLIP_UP && myScript.feetOnGround == false)

			{

				MyAttack (col);

			}

			else if (col.transform.root.GetComponent<SteadyBeetCon>().cpuEnemy == true)

			{

				myBrain.Turning ();

			}



		}

	}



	public override void MyAttack (Collider2D col)

	{

		if (myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING && attackCooling == false)

		{

			if (myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING && attackCooling == false)

			{

				// A coin flip picks a slam or a throw, and then the attack cooldown starts.
				int rando = Random.Range (0, 2);

				if (rando == 1)

				{

					StartCoroutine (myBrain.MySlam ());

				}

				else if (rando == 0)

				{

					StartCoroutine (myBrain.MyThrow ());

				}



				StartCoroutine (AttackCooler ());

			}

		}

	}

}
