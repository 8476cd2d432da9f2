/*
 * Flies a flapping enemy. Each frame it copies heading into horizontal input and lifts the body
 * when it drops below its starting height or something sits just beneath it. It also retries
 * flight whenever it is not flying. Height correction passes through a short cooldown and a FlyUp
 * coroutine that climbs until it is near the camera's upper limit or a roof overlaps. Each regain
 * attempt lengthens regainFlightDelay and a repeating timer shrinks it back, while gem mode adds
 * healing every second and sets currentPup to 9.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



public class FlapperControl : AIControlScript

{

	float targetHeight;

	float idealHeightRange = 1;

	float heightCorrectionCooldown = 0.1f;



	bool heightCorrectionCooling;

	bool tryingToFly;

	bool flyingUp;



	int avoidLayermask;

	int roofLayermask;



	float regainFlightDelay = 0;



	public bool gemMode;



	void Awake ()

	{

		// The spawn height becomes the floor the flyer tries to stay above, with idealHeightRange
		// of slack.
		targetHeight = transform.position.y;

		myScript = GetComponent<SteadyBeetCon>();

		avoidLayermask = (1 << 0) + (1 << 1) + (1 << 2) + (1 << 3) + (1 << 12) + (1 << 13) + (1 << 14) + (1 << 26);

		roofLayermask = (1 << 0) + (1 << 1) + (1 << 2) + (1 << 3) + (1 << 13) + (1 << 14) + (1 << 17) + (1 << 18) + (1 << 26);



		// Every 1.5 s after a 6 s start, removes 0.01 from the delay while it is above 0.1; each
		// RegainFlight adds 0.05, so repeated falls wait longer before retrying.
		InvokeRepeating ("FlightRecoveryDelayRevovery", 6f, 1.5f);



		if (gemMode == true)

		{

			StartCoroutine (GemHealLoop ());

			myScript.currentPup = 9;

		}

	}



	public override void StartingTasks()

	{

		myScript.Fly (true);

	}



	void FlightRecoveryDelayRevovery ()

	{

		if (regainFlightDelay > 0.1f)

		{

			regainFlightDelay -= 0.01f;

		}

	}



	IEnumerator GemHealLoop ()

	{

		yield return new WaitForSeconds (1f);

		// With enemyAmount 3, damage drops by 0.2 each second; with a single enemy it heals
		// nothing. The loop continues by starting itself again after each pass.
		myScript.currentDamage -= (SkullptorScript.theSkullptor.enemyAmount - 1) / 10f;

		if (myScript.currentDamage < 0)

		{

			myScript.currentDamage = 0;

		}

		myScript.UpdateHealthAmount (false, false);

		StartCoroutine (GemHealLoop ());



	}



	void Update ()

	{

		myScript.bodyHorzInput = heading;

		if (transform.position.y < targetHeight - idealHeightRange && heightCorrectionCooling == false)

		{

			HeightCorrection ();

		}



		if (myScript.isFlying == false && tryingToFly == false && myScript.currentStance != SteadyBeetCon.STANCE_COMET)

		{

			StartCoroutine (RegainFlight ());

		}

		// A 0.05-unit downward cast; a hit on this enemy's own root is ignored below.
		RaycastHit2D belowHit = Physics2D.Linecast (transform.position, new Vector2 (transform.position.x, transform.position.y - .05f), avoidLayermask);

		if (belowHit.collider != null && belowHit.collider.transform.root != transform.root && myScript.currentStance == SteadyBeetCon.STANCE_FLYING && heightCorrectionCooling == false)

		{

			HeightCorrection ();

		}



	}

	void HeightCorrection ()

	{

		StartCoroutine (HeightCorrectionCooler ());

		float upperLimit = SkullptorScript.theSkullptor.theCamera.limitUp - 1;

		if (transform.position.y < upperLimit && myScript.currentStance != SteadyBeetCon.STANCE_COMET && flyingUp == false)

		{

			StartCoroutine ("FlyUp");

		}

	}



	IEnumerator FlyUp ()

	{

		flyingUp = true;

		// Climbs at 0.8 input while it is more than one unit under the camera's top limit, not in
		// comet stance, and nothing in roofLayermask overlaps the strip 0.75 to 1 unit above.
		while (transform.position.y < SkullptorScript.theSkullptor.theCamera.limitUp - 1 && myScript.currentStance != SteadyBeetCon.STANCE_COMET && Physics2D.OverlapArea ((Vector2)transform.position + new Vector2 (-1, 1), (Vector2)transform.position + new Vector2 (1, 0.75f), roofLayermask) == null)

		{

			myScript.bodyVertInput = 0.8f;

			yield return null;



		}

		myScript.bodyVertInput = 0;

		flyingUp = false;





	}



	void CancelFlyUp ()

	{

		myScript.bodyVertInput = 0;



		flyingUp = false;

		StopCoroutine ("FlyUp");

	}



	IEnumerator RegainFlight ()

	{

		tryingToFly = true;

		yield return new WaitForSeconds (regainFlightDelay);

		// Heading is zeroed around the wing trigger and restored afterwards; if the restored
		// heading is zero, it is replaced by a random 1 or -1.
		float oldHeading = heading;

		heading = 0;

		yield return new WaitForSeconds (0.01f);

		myScript.WingTrigger ();

		myScript.wingHeld = false;

		if (myScript.isFlying == true)

		{

			tryingToFly = false;

		}

		// Refills wing energy to its full amount after each attempt.
		myScript.wingEnergy = myScript.wingEnergyUnitMax * myScript.wingEnergyUnit;

		regainFlightDelay += 0.05f;

		myScript.wingHeld = false;

		heading = oldHeading;

		if (heading == 0)

		{

			if (Random.Range (0, 2) == 1)

			{

				heading = 1;

			}

			else

			{

				heading = -1;

			}

		}



		tryingToFly = false;

	}



	IEnumerator HeightCorrectionCooler ()

	{

		heightCorrectionCooling = true;

		yield return new WaitForSeconds (heightCorrectionCooldown);

		heightCorrectionCooling = false;

	}



	IEnumerator TurningCooldown ()

	{

		turning = true;

		yield return new WaitForSeconds (0.2f);

		turning = false;

	}



	public override IEnumerator MySlam ()

	{

		float triggTime = Random.Range (0.05f, myScript.lV2AttackThresh + 0.1f);

		myScript.HornUpPress ();

		yield return new WaitForSeconds (triggTime);

		myScript.ReleaseHornUp ();

	}



	public override IEnumerator MyThrow ()

	{

		float triggTime = Random.Range (0.05f, myScript.lV2AttackThresh + 0.1f);

		myScript.HornDownPress ();

		yield return new WaitForSeconds (triggTime);

		myScript.ReleaseHornDown ();

	}

}
