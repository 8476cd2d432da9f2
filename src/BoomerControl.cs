/*
 * AI controller for a bot that walks toward beetles head-level and, when its danger zone calls
 * PrepareToAttack, charges a horn attack in a random direction. The feeler releases that attack
 * once attackReady is set. BoomerUpdate runs every 0.1 seconds: it keeps a flying bot below the
 * top camera limit and either keeps pursuing or holds the charging head pose, depending on poised.
 * Ladybug and punchbug modes add periodic damage recovery, and punchbug mode also holds the bot
 * near spawn height and rushes players seen ahead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomerControl : AIControlScript
{
    BoomerFeeler boomFeel;
    bool keepMoving;
    float boomerChargeTime;
    public bool ladybugMode;
    public bool punchbugMode;
    float punchHeight;
    bool punchRushCooling;

    void Awake()
    {
        myScript = GetComponent<SteadyBeetCon>();
        boomFeel = GetComponentInChildren<BoomerFeeler>();

        // Halving the threshold before taking 0.75 of it gives a charge time of three eighths of
        // the original; an original threshold of 1 second gives 0.375 seconds.
        myScript.lV2AttackThresh *= 0.5f;
        boomerChargeTime = myScript.lV2AttackThresh * 0.75f;

        InvokeRepeating("BoomerUpdate", 0.1f, 0.1f);

        canFly = true;

		// The modes are read only here, so they must already be set when Awake runs.
		if (ladybugMode) {
			InvokeRepeating ("LadybugRegin", 5, 10);
		}
		else if (punchbugMode) {
			// Spawn height minus 0.5 is the level below which PunchbugMethod makes a grounded bot
			// take off.
			punchHeight = transform.position.y - 0.5f;

			InvokeRepeating ("PunchbugMethod", 1, 0.5f);
		}
	}

	void LadybugRegin()
	{
		// Recovery scales with enemyAmount minus one and is clamped at zero before the health
		// display refresh.
		myScript.currentDamage -= (SkullptorScript.theSkullptor.enemyAmount - 1) / 10;
		if (myScript.currentDamage < 0) {
			myScript.currentDamage = 0;
		}
		myScript.UpdateHealthAmount (false, false);
	}

	void PunchbugMethod()
	{
		// Recover from damage.
		myScript.currentDamage -= (SkullptorScript.theSkullptor.enemyAmount-1) / 1000;
		if (myScript.currentDamage < 0) {
			myScript.currentDamage = 0;
		}
		myScript.UpdateHealthAmount (false, false);

		if (!myScript.isFlying) {
			if (transform.root.position.y < punchHeight) {
				myScript.Fly(true);
				myScript.bodyVertInput = 1;
			}
		} else {
			myScript.bodyVertInput = 0;
		}

		// Chasing
		if (!punchRushCooling) {
			// The line starts one unit behind the bot, runs four units ahead and sits 0.25 below
			// its center. The first player beetle hit starts a chase and sets punchRushCooling,
			// which blocks further scans until PunchEndChase clears it.
			RaycastHit2D[] allHits = Physics2D.LinecastAll (transform.position + new Vector3 (-myScript.theOrienter, -0.25f, 0), transform.position + new Vector3 (myScript.theOrienter * 4, -0.25f, 0), 1 << SkullptorScript.LAYER_BUG);

			for (int i = 0; i < allHits.Length; i++) {
				if (allHits [i].transform.root.GetComponent<SteadyBeetCon> ().playerNumber > 0) {
					Debug.Log ("Punch targ!");
					punchRushCooling = true;
					PunchChase ();
					break;
				}
			}
		}
	}

	void PunchChase()
	{
        myScript.hornUpPressed = false;
        myScript.hornDownPressed = false;
        StartCoroutine (myScript.Rush ());
		StartCoroutine (PunchEndChase ());
	}

	/// <summary>
	/// Releases the held wing 0.2 seconds into the rush, then allows the next scan 0.5 seconds
	/// later.
	/// </summary>
	IEnumerator PunchEndChase()
	{
		yield return new WaitForSeconds (0.2f);
		myScript.wingHeld = false;
		yield return new WaitForSeconds (0.5f);
		punchRushCooling = false;
	}

    void BoomerUpdate()
    {
        // A flying bot climbs at half input until it is within one unit of the top camera limit.
        if (myScript.isFlying)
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

        // State management
        if (!poised)
		{
			// Pursuing the foe
			if (!boomFeel.attackCooling) // Not currently in a lame mode
			{
				MoveSet ();
                myScript.headRot = SteadyBeetCon.HEAD_AHEAD;

				attackReady = false;
			}
		}
		else
		{
			// About to attack!
			if (keepMoving) {
				MoveSet ();
			} else {
				moving = false;
			}

			// The sign of hornInputSimulator chooses the head pose held while poised: positive is
			// up, negative is down, zero leaves headRot unchanged.
			if (hornInputSimulator > 0) {
				myScript.headRot = SteadyBeetCon.HEAD_UP;
			} else if (hornInputSimulator < 0) {
				myScript.headRot = SteadyBeetCon.HEAD_DOWN;
			}
		}
    }

	void MoveSet()
	{
		if (myScript.currentStance != SteadyBeetCon.STANCE_AIRBORNE) {
			moving = true;
		}
		else {
			moving = false;
		}
    }

    /// <summary>
    /// Acts only while the head faces ahead. Each horn direction has a one-in-two chance, and one
    /// time in three the bot keeps walking while charging. ChargeAttack is stopped before it is
    /// restarted, so only one charge timer runs.
    /// </summary>
    public void PrepareToAttack()
    { 
        if (myScript.headRot == SteadyBeetCon.HEAD_AHEAD)
        {
            poised = true;
            if (Random.Range(0, 2) == 1)
            {
                SimHornUp();
            }
            else
            {
                SimHornDown();
            }

            if (Random.Range(0, 3) == 0)
            {
                keepMoving = true;
			}
            else
            {
                keepMoving = false;
                moving = false;
            }

            StopCoroutine("ChargeAttack");
            StartCoroutine("ChargeAttack");
        }
    }

    /// <summary>
    /// Gives up after six seconds of readiness without a release: it cancels the attack, drops
    /// poised and releases the simulated horn. It ends without cancelling as soon as attackReady
    /// turns false.
    /// </summary>
    IEnumerator AttackTimeout()
    {
        float timer = 0;

        while (attackReady && timer < 6)
        {
            timer += Time.deltaTime;

            yield return null;
        }

        if (attackReady)
        {
            myScript.CancelAttack();

            attackReady = false;
            poised = false;

            SimHornRelease();
        }
    }

	/// <summary>
	/// Clears the horn press flags along with the attack, so the bot stops charging when a chase
	/// takes over.
	/// </summary>
	public void CancelAttackCharge()
	{
		myScript.CancelAttack ();

		myScript.hornEngaged = false;
		myScript.hornUpPressed = false;
		myScript.hornDownPressed = false;

		StopCoroutine ("ChargeAttack");
	}

    IEnumerator ChargeAttack()
    {
        attackReady = false;
        yield return new WaitForSeconds(boomerChargeTime);
        attackReady = true;
        StartCoroutine(AttackTimeout());
    }
}
