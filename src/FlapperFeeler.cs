/*
 * Senses for a flapping enemy. Two timers scan map tiles diagonally ahead, below for a comet and
 * above for a hook, and on a coin flip start a plan. A plan stops the heading, nudges the body
 * upward and holds a horn press past the level-two threshold, then releases it with the wings
 * held. Trigger contacts turn the flyer away from non-bug objects unless it overlaps certain
 * layers, turn it from CPU enemies, and start a random slam or throw against players.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



public class FlapperFeeler : AISenseScript

{

	bool planningAttack;



	void Awake ()

	{

		landlubber = false;

	}



	public override void StartingTasks()

	{

		InvokeRepeating ("CheckCometPlan", 1, 0.1f);

		InvokeRepeating ("CheckHookPlan", 1.05f, 0.1f);

	}



	void CheckCometPlan ()

	{

		if (planningAttack == false && myScript.feetOnGround == false)

		{

			int meX = myScript.myLocation.currentTile.indexX;

			int meY = myScript.myLocation.currentTile.indexY;

			// With theOrienter 1 at tile (10, 5), this checks tiles (11, 4), (12, 3) and (13, 2)
			// for any player.
			if (theMap.tileMap [meX + myScript.theOrienter, meY - 1].playerHere.Count > 0 || theMap.tileMap [meX + myScript.theOrienter * 2, meY - 2].playerHere.Count > 0 || theMap.tileMap [meX + myScript.theOrienter * 3, meY - 3].playerHere.Count > 0)

			{

				if (Random.Range (0, 2) == 1)

				{

					StartCoroutine (PlanComet ());

				}

			}

		}

	}



	void CheckHookPlan()

	{

		// planningAttack is shared, so a comet and a hook never plan at once.
		if (planningAttack == false && myScript.feetOnGround == false)

		{

			int meX = myScript.myLocation.currentTile.indexX;

			int meY = myScript.myLocation.currentTile.indexY;

			// Same reach as the comet check but stepping upward: (11, 6), (12, 7) and (13, 8) in
			// the same example.
			if (theMap.tileMap [meX + myScript.theOrienter, meY + 1].playerHere.Count > 0 || theMap.tileMap [meX + myScript.theOrienter * 2, meY + 2].playerHere.Count > 0 || theMap.tileMap [meX + myScript.theOrienter * 3, meY + 3].playerHere.Count > 0)

			{

				if (Random.Range (0, 2) == 1)

				{

					StartCoroutine (PlanHook ());

				}

			}

		}

	}



	void OnTriggerStay2D (Collider2D col)

	{

		// A non-bug contact causes a turn only when nothing on layers 17, 18 or 24 lies within 0.5
		// units of the root.
		if (col.transform.root.GetComponent<SteadyBeetCon> () == false && Physics2D.OverlapCircle (transform.root.position, 0.5f, (1 << 17) + (1 << 18) + (1 << 24)) == false)

		{

			myBrain.Turning ();

		}

		else if (col.transform.root.GetComponent<SteadyBeetCon>())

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



	public override void MyAttack (Collider2D col)

	{

		if (myBrain.myScript.feetOnGround == false && attackCooling == false)

		{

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



	IEnumerator PlanComet ()

	{

		planningAttack = true;

		float headingWas = myBrain.heading;

		myBrain.heading = 0;

		myScript.bodyVertInput = 0.5f;

		myScript.HornUpPress ();

		// The horn is held for lV2AttackThresh plus 0.01 to 0.1 s.
		yield return new WaitForSeconds (myBrain.myScript.lV2AttackThresh + Random.Range (0.01f, 0.1f));

		myScript.wingHeld = true;

		myScript.ReleaseHornUp ();

		myBrain.heading = headingWas;

		myScript.bodyVertInput = 0;

		yield return new WaitForSeconds (Random.Range (0.05f, 0.1f));

		// The wings stay held 0.05 to 0.1 s past the release, and only then is planning freed for
		// the next check.
		myScript.wingHeld = false;

		planningAttack = false;

	}



	IEnumerator PlanHook ()

	{

		planningAttack = true;

		float headingWas = myBrain.heading;

		myBrain.heading = 0;

		myScript.bodyVertInput = 0.5f;

		myScript.HornDownPress ();

		yield return new WaitForSeconds (myBrain.myScript.lV2AttackThresh + Random.Range (0.01f, 0.1f));

		myScript.wingHeld = true;

		myScript.ReleaseHornDown ();

		myBrain.heading = headingWas;

		myScript.bodyVertInput = 0;

		yield return new WaitForSeconds (Random.Range (0.05f, 0.1f));

		myScript.wingHeld = false;

		planningAttack = false;

	}

}
