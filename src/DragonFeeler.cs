/*
 * Gives a flying dragon enemy its senses. Once the DragonControl on the root is found, two
 * repeating line casts look diagonally down and up ahead for player-controlled bugs, and a hit
 * starts a timed breath that holds a simulated horn input for waitTime. The dragonBreathing flag
 * on DragonControl is shared state: while it is set, the casts do nothing. Trigger contacts turn
 * the dragon away from obstacles and CPU enemies, or start a random slam or throw against players.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



public class DragonFeeler : AISenseScript

{

	DragonControl dragBrain;

	float waitTime;

	/// <summary>
	/// Reach of each diagonal cast on both axes; firefly mode raises it to 20.
	/// </summary>
	float attackRange = 10;



	void Awake ()

	{

		landlubber = false;

	}



	public override void StartingTasks()

	{

		StartCoroutine ("FindDragBrain");

	}



	IEnumerator FindDragBrain ()

	{

		// Polls once per frame until the root DragonControl is found, and the aim timers are set
		// up only after that.
		while (dragBrain == null)

		{

			dragBrain = transform.root.GetComponent<DragonControl>();

			yield return null;

		}

		if (dragBrain.fireflyMode == true)

		{

			waitTime = myScript.lV2AttackThresh;

			attackRange = 20;

			// The up cast starts 0.00005 s after the down cast, and both repeat every 0.01 s; the
			// normal mode below uses 0.1 s steps with a 0.05 s offset.
			InvokeRepeating ("AimDown", 0.25f, 0.01f);

			InvokeRepeating ("AimUp", 0.25005f, 0.01f);

		}

		else

		{

			waitTime = myScript.lV3AttackThresh + 0.1f;

			InvokeRepeating ("AimDown", 1f, 0.1f);

			InvokeRepeating ("AimUp", 1.05f, 0.1f);

		}

	}



	void AimDown ()

	{

		if (dragBrain.dragonBreathing == false && myScript.feetOnGround == false)

		{

			// With theOrienter 1 and attackRange 10, the line runs from the dragon to a point 10
			// units ahead and 10 below, and only the bug layer is tested.
			foreach (RaycastHit2D thisHit in Physics2D.LinecastAll (transform.position, transform.position + new Vector3 (myScript.theOrienter * attackRange, - attackRange, 0), 1 << SkullptorScript.LAYER_BUG))

			{

				if (thisHit.transform.root.GetComponent<SteadyBeetCon>().playerNumber > 0)

				{

					StartCoroutine (BreathDown ());

				}

			}

		}

	}



	void AimUp ()

	{

		if (dragBrain.dragonBreathing == false && myScript.feetOnGround == false)

		{

			foreach (RaycastHit2D thisHit in Physics2D.LinecastAll (transform.position, transform.position + new Vector3 (myScript.theOrienter * attackRange, attackRange, 0), 1 << SkullptorScript.LAYER_BUG))

			{

				if (thisHit.transform.root.GetComponent<SteadyBeetCon>().playerNumber > 0)

				{

					StartCoroutine (BreathUp ());

				}

			}

		}

	}



	IEnumerator BreathDown ()

	{

		dragBrain.dragonBreathing = true;

		myScript.chargingHado = true;

		// The flags are set before the wait and cleared after the release, so AimDown and AimUp
		// stay idle for waitTime seconds.
		myBrain.SimHornUp ();

		yield return new WaitForSeconds (waitTime);

		myScript.ReleaseHornUp ();

		myBrain.SimHornRelease();

		dragBrain.dragonBreathing = false;

	}



	IEnumerator BreathUp ()

	{

		dragBrain.dragonBreathing = true;

		myScript.chargingHado = true;

		myBrain.SimHornDown ();

		yield return new WaitForSeconds (waitTime);

		myScript.ReleaseHornDown ();

		myBrain.SimHornRelease();

		dragBrain.dragonBreathing = false;

	}



	void OnTriggerStay2D (Collider2D col)

	{

		// Anything that is not a bug, the arena bounds or a wind object turns the dragon around.
		if (col.transform.root.GetComponent<SteadyBeetCon>() == false && col.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS && col.GetComponent<WindScript>() == false)

		{



			myBrain.Turning ();

		}

		else

		{

			if (col.transform.root.GetComponent<SteadyBeetCon>())

			{

				if (col.transform.root.GetComponent<SteadyBeetCon>().cpuEnemy == false)

				{

					MyAttack (col);

					StartCoroutine (AttackCooler ());

				}

				else if (col.transform.root.GetComponent<SteadyBeetCon>().cpuEnemy == true)

				{

					myBrain.Turning ();

				}

			}

		}

	}



	public override void MyAttack (Collider2D col)

	{

		if (myBrain.myScript.feetOnGround == false && attackCooling == false)

		{

			// Random.Range with ints leaves out the upper bound, so rando is 0 or 1, each about
			// half the time.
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
