/*
 * Drives a ground enemy that flips. A timer every 0.1 s rises while flying until it is one unit
 * under the camera limit, sets moving unless airborne, and pushes full upward input during a flip.
 * CallFlip starts a flip, a 0.75 s cooldown and a follow-through that may add a second air flip
 * and clears flipping once the feet land. Roach mode adds healing every half second.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



public class FlipsterControl : AIControlScript

{

	public bool flipping;

	public bool flipCooling;



	public bool roachMode;



	void Awake ()

	{

		myScript = GetComponent<SteadyBeetCon>();

		InvokeRepeating ("FlipsterUpdate", 0.1f, 0.1f);

		canFly = true;

		if (roachMode == true)

		{

			InvokeRepeating ("RoachRegin", 0.5f, 0.5f);

		}

	}



	void RoachRegin ()

	{

		// Each half second, damage drops by (enemyAmount - 1) / 10, for example 0.2 with three
		// enemies, and it is floored at zero.
		myScript.currentDamage -= (SkullptorScript.theSkullptor.enemyAmount - 1) / 10f;

		if (myScript.currentDamage < 0)

		{

			myScript.currentDamage = 0;

		}

		myScript.UpdateHealthAmount (false, false);

	}



	void FlipsterUpdate ()

	{

		if (flipping == false)

		{

			if (myScript.isFlying == true)

			{

				if (transform.position.y < SkullptorScript.theSkullptor.theCamera.limitUp - 1)

				{

					myScript.bodyVertInput = 0.5f;

				}

				else

				{

					myScript.bodyVertInput = 0;

				}

			}

			else

			{

				myScript.bodyVertInput = 0;

			}



			MoveSet ();

		}

		else

		{

			myScript.bodyVertInput = 1;

		}

	}



	public void CallFlip ()

	{

		flipping = true;

		flipCooling = true;

		StartCoroutine (FlipCooler ());

		StartCoroutine (FlipFollowthrough ());

	}





	IEnumerator FlipFollowthrough ()

	{

		// Ultra mode raises the flip force to 1 for the first flip and to 2 for the air flip.
		int flipForce = 0;

		if (SkullptorScript.theSkullptor.ultraMode == true)

		{

			flipForce = 1;

		}

		yield return new WaitForSeconds (0.1f);

		if (Random.Range (0, 2) == 0)

		{

			myScript.Flip (flipForce, true, true, 1);

		}

		else

		{

			myScript.Flip (flipForce, false, false, 2);

		}

		yield return new WaitForSeconds (0.1f);

		// Waits for landing or the end of the 0.75 s cooldown; if still airborne then, it uses its
		// one air flip two times in three.
		while (myScript.feetOnGround == false && flipCooling == true)

		{

			yield return null;

		}

		if (myScript.feetOnGround == false && Random.Range (0, 3) > 0  && myScript.airFlipUsed == false)

		{

			myScript.airFlipUsed = true;

			if (SkullptorScript.theSkullptor.ultraMode == true)

			{

				flipForce = 2;

			}

			if (Random.Range (0, 2) == 0)

			{

				myScript.Flip (flipForce, true, true, 1);



				while (myScript.feetOnGround == false)

				{

					yield return null;

				}

				flipping = false;

			}

			else

			{

				myScript.Flip (flipForce, false, false, 1);



				while (myScript.feetOnGround == false)

				{

					yield return null;

				}

				flipping = false;

			}



		}

		else

		{

			while (myScript.feetOnGround == false)

			{

				yield return null;

			}

			flipping = false;

		}

	}





	IEnumerator FlipCooler ()

	{

		yield return new WaitForSeconds (0.75f);

		flipCooling = false;

	}





	void MoveSet ()

	{

		if (myScript.currentStance != SteadyBeetCon.STANCE_AIRBORNE)

		{

			moving = true;

		}

		else

		{

			moving = false;

		}

	}

}
