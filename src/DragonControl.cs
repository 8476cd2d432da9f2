/*
 * AI controller for a flying bot that holds its altitude near spawn height, regains flight after
 * landing and slowly heals. Update drives horizontal input from heading. It starts height
 * correction when the bot sinks more than idealHeightRange below targetHeight, or touches a
 * surface below while flying; correction runs FlyUp toward the top camera limit. RegainFlight
 * retries takeoff after a delay that grows by 0.05 per attempt and shrinks by 0.01 every 1.5
 * seconds. Firefly mode adds a barrier power-up that returns after a growing delay, plus extra
 * healing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonControl : AIControlScript
{
    float targetHeight;
    float idealHeightRange = 1;
    float heightCorrectionCooldown = 0.1f;
    bool heightCorrectionCooling;
    bool tryingToFly;
    bool flyingUp;
    int avoidLayermask;
    int roofLayermask;
    float regainFlightDelay;
	public bool dragonBreathing;
    public bool fireflyMode;
    bool regeningBarrier;
    float barrierRegenTime = 12;

    void Awake()
    {
        // Spawn height becomes the altitude the bot tries to stay within one unit of.
        targetHeight = transform.position.y;
		myScript = GetComponent<SteadyBeetCon> ();

        // avoidLayermask is used by the short downward surface probe in Update, roofLayermask by
        // the ceiling check in FlyUp.
        avoidLayermask = 67137551;
        roofLayermask = 67264527;

        InvokeRepeating("FlightRecoveryDelayRevovery", 3, 1.5f);
    }

	/// <summary>
	/// Takes off at once. In firefly mode it grants the barrier immediately, checks the barrier
	/// every 0.1 seconds and heals every 3 seconds after a 10-second start.
	/// </summary>
	public override void StartingTasks()
	{
        myScript.Fly(true);

        if (fireflyMode)
        {
            myScript.PupBarrier();
            InvokeRepeating("FireflyBarrierCheck", 0.25f, 0.1f);
            InvokeRepeating("FireflyRegin", 10, 3);
        }
	}

    void FireflyRegin()
    {
        myScript.currentDamage -= (SkullptorScript.theSkullptor.enemyAmount - 1) / 10;
        if (myScript.currentDamage < 0)
        {
            myScript.currentDamage = 0;
        }
        myScript.UpdateHealthAmount(false, false);
    }

    void FireflyBarrierCheck()
    {
        if (!regeningBarrier)
        {
            if (myScript.currentPup != (int)SteadyBeetCon.POWERUP_NAMES.barrierPower)
            {
                regeningBarrier = true;
                StartCoroutine(FireflyBarrierRecovery());
            }
        }
    }

    /// <summary>
    /// Each recovery waits barrierRegenTime and then adds 6 to it, so barriers return more slowly
    /// each time: 12, 18, 24 seconds. In ultra mode playersActive is subtracted before every wait;
    /// with two players the waits are 10, 14, 18.
    /// </summary>
    IEnumerator FireflyBarrierRecovery()
    {
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            barrierRegenTime -= SkullptorScript.theSkullptor.playersActive;
        }
        yield return new WaitForSeconds(barrierRegenTime);
        barrierRegenTime += 6;
        myScript.PupBarrier();
        regeningBarrier = false;
    }

    /// <summary>
    /// Every 1.5 seconds heals 0.1 damage, clamped at zero, and shortens regainFlightDelay by 0.01
    /// while it is above 0.1.
    /// </summary>
    void FlightRecoveryDelayRevovery()
    {
        myScript.currentDamage -= 0.1f;
        if (myScript.currentDamage < 0)
        {
            myScript.currentDamage = 0;
        }
        myScript.UpdateHealthAmount(false, false);

        if (regainFlightDelay > 0.1f)
        {
            regainFlightDelay -= 0.01f;
        }
    }

    void Update()
    {
        myScript.bodyHorzInput = heading;

        // Below targetHeight minus one the bot corrects, at most once per 0.1-second
        // heightCorrectionCooldown.
        if (transform.position.y < targetHeight - idealHeightRange && !heightCorrectionCooling)
        {
            HeightCorrection();
        }

        // No takeoff is tried in comet stance, and tryingToFly keeps a single RegainFlight running
        // at a time.
        if (!myScript.isFlying && !tryingToFly)
        {
            if (myScript.currentStance != SteadyBeetCon.STANCE_COMET)
            {
                StartCoroutine(RegainFlight());
            }
        }

        // A 0.05-unit probe straight down finds a surface touching the bot's underside; hits on
        // its own hierarchy are ignored.
        RaycastHit2D surfHit = Physics2D.Linecast(transform.position, new Vector2(transform.position.x, transform.position.y - 0.05f), avoidLayermask);
        if (surfHit.collider != null)
        {
            if (surfHit.collider.transform.root != transform.root)
            {
                if (myScript.currentStance == SteadyBeetCon.STANCE_FLYING)
                {
                    if (!heightCorrectionCooling)
                    {
                        HeightCorrection();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the cooldown, then climbs only when the bot is more than one unit below the top
    /// camera limit, not in comet stance and not already climbing. FlyUp is started by name so
    /// CancelFlyUp can stop it by name.
    /// </summary>
    void HeightCorrection()
    {
        StartCoroutine(HeightCorrectionCooler());

            float roofDist = SkullptorScript.theSkullptor.theCamera.limitUp - 1;
            if (transform.position.y < roofDist)
            {
                if (myScript.currentStance != SteadyBeetCon.STANCE_COMET)
                {
                    if (!flyingUp)
                    {
                        StartCoroutine("FlyUp");
                    }
                }
            }
        }

        /// <summary>
        /// Holds upward input of 0.8 each frame until one of three things happens: the bot is one
        /// unit below the top limit, a comet stance begins, or the area just above overlaps a roof
        /// layer. Each of these exits resets the input to zero.
        /// </summary>
        IEnumerator FlyUp()
    {
        flyingUp = true;
        while (transform.position.y < SkullptorScript.theSkullptor.theCamera.limitUp - 1)
        {
            if (myScript.currentStance == SteadyBeetCon.STANCE_COMET)
            {
                break;
            }

            if (Physics2D.OverlapArea(transform.position + new Vector3(-1, 1), transform.position + new Vector3(1, 0.75f), roofLayermask))
            {
                break;
            }
            myScript.bodyVertInput = 0.8f;

            yield return null;
        }

        myScript.bodyVertInput = 0;
        flyingUp = false;
    }

    void CancelFlyUp()
    {
        myScript.bodyVertInput = 0;
        flyingUp = false;
        StopCoroutine("FlyUp");
    }

    /// <summary>
    /// Waits regainFlightDelay, then zeroes heading, and so horizontal input, for 0.01 seconds
    /// before triggering the wing. It refills wing energy to wingEnergyUnitMax times wingEnergyUnit
    /// and lengthens the next delay by 0.05. A zero saved heading is replaced by a random 1 or -1.
    /// </summary>
    IEnumerator RegainFlight()
    {
        tryingToFly = true;
        yield return new WaitForSeconds(regainFlightDelay);

        float oldHeading = heading;
        heading = 0;
        yield return new WaitForSeconds(0.01f);

        // Gain altitude
        myScript.WingTrigger();
        myScript.wingHeld = false;

        if (myScript.isFlying)
        {
            tryingToFly = false;
        }

        myScript.wingEnergy = myScript.wingEnergyUnitMax * myScript.wingEnergyUnit;
        regainFlightDelay += 0.05f;
        myScript.wingHeld = false;

        heading = oldHeading;
        if (heading == 0)
        {
            if (Random.Range(0, 2) == 1)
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

    IEnumerator HeightCorrectionCooler()
    {
        heightCorrectionCooling = true;
        yield return new WaitForSeconds(heightCorrectionCooldown);
        heightCorrectionCooling = false;
    }

    IEnumerator TurningCooldown()
    {
        turning = true;
        yield return new WaitForSeconds(0.2f);
        turning = false;
    }

    /// <summary>
    /// The press is held for a random time from 0.05 seconds to 0.1 past lV2AttackThresh, so some
    /// releases come before that threshold and some after.
    /// </summary>
    public override IEnumerator MySlam()
    {
        float time = Random.Range(0.05f, myScript.lV2AttackThresh + 0.1f);

        myScript.HornUpPress();
        yield return new WaitForSeconds(time);
        myScript.ReleaseHornUp();
    }

    /// <summary>
    /// Same random hold as MySlam, using the downward horn.
    /// </summary>
    public override IEnumerator MyThrow()
    {
        float time = Random.Range(0.05f, myScript.lV2AttackThresh + 0.1f);

        myScript.HornDownPress();
        yield return new WaitForSeconds(time);
        myScript.ReleaseHornDown();
    }
}
