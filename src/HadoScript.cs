/*
 * Drives one energy projectile from launch to removal. HadoInit, or BlasterInit which routes into
 * it, sets direction, power and owner, colors the sprite, and starts a lifespan timer plus a 0.1 s
 * window in which the thrower's own body is ignored. FixedUpdate then reimposes finalVelo on every
 * physics step. Each trigger contact goes through HadoAction, which sorts the collider into an
 * ignore, damage, bounce, clash or pop outcome; bounces go through HadoBounce, which recomputes
 * velocity and restarts the lifespan from the new power. Poof and Delete both remove the object,
 * but only Poof adds a sound and a hit flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HadoScript : MonoBehaviour
{
	/// <summary>
	/// Travel direction per axis. RecalcVelocity also copies its x into localScale.x, so a negative
	/// x mirrors the sprite, and Update feeds both parts to the animator.
	/// </summary>
	public Vector2 hadoDirecto;
	/// <summary>
	/// Derived by RecalcVelocity and written to the Rigidbody2D every FixedUpdate, so collisions or
	/// forces from elsewhere cannot change the course for more than one step.
	/// </summary>
	public Vector2 finalVelo;

	/// <summary>
	/// Scales speed (×20), lifespan (×4 seconds), damage tiers and the size of the flash and
	/// explosion. HadoBounce caps it at hadoPowaMax, and Update pops the hado once it falls below
	/// 0.25.
	/// </summary>
	public float hadoPowa;
	/// <summary>
	/// Seconds the current HadoLife run waits before popping; it is recomputed from hadoPowa on
	/// each start or restart.
	/// </summary>
	private float maxLifespan;

	/// <summary>
	/// Set once in HadoInit and never reassigned; blaster explosions take their colors from it.
	/// </summary>
	public SteadyBeetCon originalThrower;
	/// <summary>
	/// The owner credited for hits. It is replaced when a bounce passes a non-null hitter, and it
	/// drives the sprite, flash and explosion colors and the self-hit rules in HadoAction.
	/// </summary>
	public SteadyBeetCon lastHitter;

	public GameObject hitflash;

	/// <summary>
	/// Seconds alive, accumulated in Update except for launcher rockets. It is compared only when
	/// two equal hados from the same player collide, where the older one spawns the explosion.
	/// </summary>
	public float age;

	/// <summary>
	/// Values for blasterGrade. NONE is an ordinary hado that bounces; NORMAL and MEGA are blaster
	/// shots that explode on contact, and MEGA also launches at double power and uses the big
	/// explosion.
	/// </summary>
	public const int BLASTER_GRADE_NONE = 0;
	public const int BLASTER_GRADE_NORMAL = 1;
	public const int BLASTER_GRADE_MEGA = 2;

	public int blasterGrade;
	public GameObject bigSplosion;
	public GameObject smallSplosion;

	/// <summary>
	/// True for the first 0.1 s after HadoInit (see StopFreshness). During that window the
	/// thrower's own body does not pop the hado unless the thrower is in a rush, rocket or plunge
	/// stance.
	/// </summary>
	private bool freshThrow = true;

	/// <summary>
	/// Ground, wall and hazard layers, assembled in HadoInit; XYBounceSwapper's linecasts use it to
	/// find which surface a diagonal hado struck.
	/// </summary>
	private int bounceLayermask;
	private int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND;
	private int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL;
	private int enviroLayerCheck = 1 << SkullptorScript.LAYER_HAZARD;

	/// <summary>
	/// Upper bound applied by HadoBounce. A hado at or above it also deals the higher factory and
	/// car damage.
	/// </summary>
	private float hadoPowaMax = 2f;

	/// <summary>
	/// Position at the previous FixedUpdate. confirmed stays false until the first step has
	/// recorded it, so the stuck check never compares against the default zero vector.
	/// </summary>
	private Vector2 lastPos;
	private bool confirmed;

	/// <summary>
	/// When set, Update skips the animator, age and low-power checks, blaster contacts spawn
	/// bigSplosion directly, and no hit flash is drawn.
	/// </summary>
	public bool launcherRocket;

	/// <summary>
	/// Set for 0.1 s by ColCooler after each non-blaster contact, which stops OnTriggerStay2D from
	/// reprocessing the collider on every physics step.
	/// </summary>
	private bool colCooling;

	/// <summary>
	/// Must run before the hado moves. The layer mask, then lastHitter (read by UpdateColor), then
	/// direction and power (read by RecalcVelocity) are set in that order. HadoLife is started by
	/// name so HadoBounce can stop it with StopCoroutine(string).
	/// </summary>
	public void HadoInit(Vector2 direction, float pwr, SteadyBeetCon thrower)
	{
		SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxHadoLaunch);
		bounceLayermask = groundLayerCheck | wallLayerCheck | enviroLayerCheck;

		hadoDirecto = direction;
		hadoPowa = pwr;
		lastHitter = thrower;
		originalThrower = thrower;
		UpdateColor();

		RecalcVelocity();

		StartCoroutine("HadoLife");
		StartCoroutine(StopFreshness());
	}


	/// <summary>
	/// Flags the animator as a blaster and launches at power 1, or 2 for grades above NORMAL. With
	/// HadoLife's ×4 that gives 4 s or 8 s of flight and a velocity of 20× or 40× the direction.
	/// </summary>
	public void BlasterInit(Vector2 direction, int grade, SteadyBeetCon thrower)
	{
		float launchPwr = 1f;
		blasterGrade = grade;

		GetComponent<Animator>().SetBool("Blaster", true);

		if (grade > BLASTER_GRADE_NORMAL)
		{
			launchPwr = 2f;
		}

		HadoInit(direction, launchPwr, thrower);
	}


	/// <summary>
	/// Pops the hado when its position is exactly unchanged between two physics steps, meaning
	/// something is holding it in place. It then reapplies finalVelo, overriding any velocity the
	/// physics step produced.
	/// </summary>
	private void FixedUpdate()
	{
		if (!confirmed)
		{
			lastPos = transform.position;
			confirmed = true;
		}
		else
		{
			if ((Vector2)transform.position == lastPos)
			{
				Poof();
			}

			lastPos = transform.position;
		}

		GetComponent<Rigidbody2D>().velocity = finalVelo;
	}


	private void Update()
	{
		if (!launcherRocket)
		{
			GetComponent<Animator>().SetFloat("Xdir", hadoDirecto.x);
			GetComponent<Animator>().SetFloat("Ydir", hadoDirecto.y);
			GetComponent<Animator>().SetFloat("Power", hadoPowa);

			age += Time.deltaTime;

			// Power only drops through a negative forceChange in HadoBounce. Ground and wall
			// bounces subtract 0.1 each, so a hado launched at 1 pops after about eight of them.
			if (hadoPowa < 0.25f)
			{
				Poof();
			}
		}
	}


	public void Delete()
	{
		Destroy(gameObject);
	}


	/// <summary>
	/// Ends the freshThrow window 0.1 s after launch; it runs once and bounces never restart it.
	/// </summary>
	IEnumerator StopFreshness()
	{
		yield return new WaitForSeconds(0.1f);

		freshThrow = false;
	}


	/// <summary>
	/// Velocity is direction × diagonalDim × power × 20. diagonalDim is 0.75 only when x + y
	/// exceeds 1.1, so (1,1) at power 1 gives (15,15), while (1,-1) or (-1,1) sum to 0 and keep the
	/// full (20,-20) or (-20,20).
	/// </summary>
	void RecalcVelocity()
	{
		// A zero x leaves the previous scale, so a vertical shot keeps the facing of its last
		// horizontal travel.
		if (hadoDirecto.x != 0f)
		{
			transform.localScale = new Vector3(hadoDirecto.x, 1f, 1f);
		}

		float diagonalDim = 1f;

		if (hadoDirecto.x + hadoDirecto.y > 1.1f)
		{
			diagonalDim = 0.75f;
		}

		finalVelo = hadoDirecto * diagonalDim * hadoPowa * 20f;
	}


	/// <summary>
	/// Copies the four palette entries for lastHitter's playerColor into the shader's replacement
	/// slots. Reading .material gives this renderer its own material instance, so recoloring one
	/// hado leaves the others unchanged.
	/// </summary>
	void UpdateColor()
	{
		GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", SkullptorScript.theSkullptor.nrgColorList[lastHitter.playerColor][0]);
		GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", SkullptorScript.theSkullptor.nrgColorList[lastHitter.playerColor][1]);
		GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", SkullptorScript.theSkullptor.nrgColorList[lastHitter.playerColor][2]);
		GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", SkullptorScript.theSkullptor.nrgColorList[lastHitter.playerColor][3]);
	}


	/// <summary>
	/// Ordinary hados stop and restart HadoLife, so the lifespan counts from the bounce using the
	/// new power. They add forceChange, which may be negative, and cap at hadoPowaMax: 1.9 + 0.25
	/// gives 2. A null newHitter keeps the current owner and colors. Any blaster grade explodes in
	/// the thrower's colors and is removed instead of bouncing.
	/// </summary>
	public void HadoBounce(Vector2 newDirection, float forceChange, SteadyBeetCon newHitter)
	{
		if (blasterGrade == BLASTER_GRADE_NONE)
		{
			SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxHadoBounce);

			StopCoroutine("HadoLife");

			if (newHitter != null)
			{
				lastHitter = newHitter;
				UpdateColor();
			}

			hadoPowa += forceChange;

			if (hadoPowa > hadoPowaMax)
			{
				hadoPowa = hadoPowaMax;
			}

			hadoDirecto = newDirection;

			RecalcVelocity();

			StartCoroutine("HadoLife");
		}
		else
		{
			Explosion(transform.position, originalThrower.playerColor, originalThrower.playerColor);
			Delete();
		}
	}


	/// <summary>
	/// The lifespan is read from the power at start: power 0.5 lasts 2 s and power 2 lasts 8 s,
	/// after which the hado pops.
	/// </summary>
	IEnumerator HadoLife()
	{
		maxLifespan = hadoPowa * 4f;
		yield return new WaitForSeconds(maxLifespan);

		Poof();
	}


	/// <summary>
	/// Enter contacts are always handled. Stay contacts are handled only outside the ColCooler
	/// window, so a hado resting inside a trigger is reprocessed roughly every 0.1 s.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col)
	{
		HadoAction(col);
	}


	private void OnTriggerStay2D(Collider2D col)
	{
		if (!colCooling)
		{
			HadoAction(col);
		}
	}


	/// <summary>
	/// Gates OnTriggerStay2D for 0.1 s after a non-blaster contact.
	/// </summary>
	IEnumerator ColCooler()
	{
		colCooling = true;

		yield return new WaitForSeconds(0.1f);

		colCooling = false;
	}


	/// <summary>
	/// Returns true, and HadoAction then ignores the contact entirely, for colliders on the feeler
	/// layer, colliders carrying IgnoreHado, and any part of a beetle whose hadoGhost flag is set.
	/// The beetle is found through the collider's root transform.
	/// </summary>
	private bool CheckHadoGhost(Collider2D col)
	{
		bool impervious = false;
		SteadyBeetCon beetle = col.transform.root.GetComponent<SteadyBeetCon>();

		if (col.gameObject.layer == SkullptorScript.LAYER_FEELER || col.GetComponent<IgnoreHado>())
		{
			impervious = true;
		}
		else if (beetle != null)
		{
			if (beetle.hadoGhost)
			{
				impervious = true;
			}
		}

		return impervious;
	}


    /// <summary>
    /// Blasters explode on anything except atmosphere, powerups and runestone radii. They pass
    /// through arena bounds unless the bound carries InstantDeathBarrierScript, which removes them
    /// silently. Ordinary hados test, in order, atmosphere, excluded scripts, crystals, factory
    /// machines, cars, beetles, then terrain and other objects, and the first match decides.
    /// </summary>
    public void HadoAction(Collider2D col)
    {
        if (!CheckHadoGhost(col))
        {
            if (blasterGrade > BLASTER_GRADE_NONE)
            {
                if (
                    col.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE
                    && col.gameObject.GetComponent<PowerupScript>() == false
                    && col.gameObject.GetComponent<RunestoneRadiusScript>() == false
                )
                {
                    if (col.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS)
                    {
                        // Launcher rockets spawn bigSplosion with no colors or causer set; other
                        // blasters go through Explosion for size and colors.
                        if (launcherRocket)
                        {
                            Instantiate(bigSplosion, transform.position, Quaternion.identity);
                        }
                        else
                        {
                            Explosion(transform.position, originalThrower.playerColor, originalThrower.playerColor);
                        }

                        Delete();
                    }
                    else
                    {
                        if (col.gameObject.GetComponent<InstantDeathBarrierScript>() == true)
                        {
                            Delete();
                        }
                    }
                }
            }
            else
            {
                // Started before sorting, so every non-blaster contact, including one that leaves
                // the hado alive, throttles the Stay handler.
                StartCoroutine(ColCooler());

                if (col.gameObject.layer == SkullptorScript.LAYER_ATMOSPHERE)
                {
                    // Loose atmosphere objects are pushed with direction × power × 10, so (1,0) at
                    // power 2 gives (20,0); objects without a Rigidbody2D are destroyed. The hado
                    // itself continues.
                    if (col.gameObject.GetComponent<Rigidbody2D>())
                    {
                        col.gameObject.GetComponent<Rigidbody2D>().AddForce(hadoDirecto * hadoPowa * 10f);
                    }
                    else
                    {
                        Destroy(col.gameObject);
                    }
                }
                else if (
                    col.gameObject.GetComponent<TutTargetScript>() == false
                    && col.gameObject.GetComponent<ThornScript>() == false
                    && col.gameObject.GetComponent<RunestoneRadiusScript>() == false
                )
                {
                    // Crystal damage is the power rounded down, so power 1.9 deals 1 and power 0.9
                    // deals 0, but the hado pops either way.
                    if (col.transform.root.GetComponent<EnduranceCrystalScript>() == true)
                    {
                        col.transform.root.GetComponent<EnduranceCrystalScript>().HitCrystal(Mathf.FloorToInt(hadoPowa));
                        Poof();
                    }
                    else if (col.transform.root.GetComponent<FactoryMachineHealthScript>() == true)
                    {
                        // Factory machines take 1 damage, or 3 at maximum power; the car branch
                        // below uses 2, or 5.
                        int dmg = 1;

                        if (hadoPowa >= hadoPowaMax)
                        {
                            dmg = 3;
                        }

                        col.transform.root.GetComponent<FactoryMachineHealthScript>().TakeDamage(dmg);
                        Poof();
                    }
                    else if (col.transform.root.GetComponent<CarScript>() == true)
                    {
                        int dmg = 2;

                        if (hadoPowa >= hadoPowaMax)
                        {
                            dmg = 5;
                        }

                        col.transform.root.GetComponent<CarScript>().TakeDamage(dmg);
                        Poof();
                    }
                    else if (col.gameObject.layer != SkullptorScript.LAYER_FEELER && col.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS)
                    {
                        // Decides whether the hado pops after a beetle contact; each branch that
                        // redirects the hado or hands it on clears it.
                        bool kaboom = true;

                        if (col.transform.root.GetComponent<SteadyBeetCon>())
                        {
                            SteadyBeetCon beetle = col.transform.root.GetComponent<SteadyBeetCon>();

                            // Skips the thrower's own body only during freshThrow and only outside
                            // the rush, rocket and plunge stances, so those stances can catch a
                            // shot that was just thrown.
                            if (beetle != lastHitter || !freshThrow || beetle.currentStance == SteadyBeetCon.STANCE_RUSH || beetle.currentStance == SteadyBeetCon.STANCE_ROCKET || beetle.currentStance == SteadyBeetCon.STANCE_PLUNGE)
                            {
                                // An absorbing beetle with health left simply pops the hado; in
                                // ultra mode it also scores a heal.
                                if (beetle.hadoAbsorb && beetle.healthPercent > 0f)
                                {
                                    if (SkullptorScript.theSkullptor.ultraMode == true)
                                    {
                                        beetle.ScoreHealer();
                                    }
                                }
                                else if (col.GetComponent<SlamEnergyScript>())
                                {
                                    kaboom = false;
                                    col.GetComponent<SlamEnergyScript>().HitHado(this);
                                }
                                else if (col.GetComponent<CometEnergyScript>())
                                {
                                    kaboom = false;
                                    col.GetComponent<CometEnergyScript>().HitHado(this);
                                }
                                else if (col.GetComponent<HookEnergyScript>())
                                {
                                    kaboom = false;
                                    col.GetComponent<HookEnergyScript>().HadoHit(this);
                                }
                                else if (col.GetComponent<LaunchEnergyScript>())
                                {
                                    kaboom = false;
                                    col.GetComponent<LaunchEnergyScript>().HadoHit(this);
                                }
                                else if (beetle.currentStance != SteadyBeetCon.STANCE_BRACING && beetle.currentPup != PowerupScript.PUP_BARRIER)
                                {
                                    // Flip stances bat the hado away with FindFlipBounce and take
                                    // ownership; front flips add 0.25 power and back flips add
                                    // 0.1.
                                    if (beetle.currentStance == SteadyBeetCon.STANCE_FLIP_UP)
                                    {
                                        HadoBounce(FindFlipBounce(true, beetle), 0.25f, beetle);
                                        kaboom = false;
                                    }
                                    else if (beetle.currentStance == SteadyBeetCon.STANCE_FLIP_DOWN)
                                    {
                                        HadoBounce(FindFlipBounce(false, beetle), 0.1f, beetle);
                                        kaboom = false;
                                    }
                                    else if (beetle != lastHitter)
                                    {
                                        // A beetle holding the rock powerup bounces the hado with
                                        // +1.1 power. Any other beetle takes an attack graded 2 at
                                        // power 1 or more and 1 below, with force power × 0.25
                                        // along the hado's direction.
                                        if (beetle.currentPup == PowerupScript.PUP_ROCK)
                                        {
                                            HadoBounce(FindBounce(), 1.1f, beetle);
                                        }
                                        else
                                        {
                                            int grd = 1;

                                            if (hadoPowa >= 1f)
                                            {
                                                grd = 2;
                                            }

                                            beetle.interruptComHook = true;
                                            beetle.ApplyAttack(2, grd, hadoPowa * 0.25f, 1f, hadoDirecto, lastHitter, false);
                                        }
                                    }
                                    else
                                    {
                                        // Self-contact after the fresh window: a rush moving the
                                        // same horizontal way as the hado, a plunge meeting a
                                        // downward hado, or a rocket stance meeting an upward one
                                        // triggers that beetle's special move, and the hado then
                                        // pops. Otherwise the shot survives only while freshThrow
                                        // is still true.
                                        if (
                                            lastHitter.currentStance == SteadyBeetCon.STANCE_RUSH
                                            && (
                                                (lastHitter.myBody.velocity.x > 0f && hadoDirecto.x > 0f)
                                                || (lastHitter.myBody.velocity.x < 0f && hadoDirecto.x < 0f)
                                            )
                                        )
                                        {
                                            lastHitter.HadoRush();
                                        }
                                        else if (lastHitter.currentStance == SteadyBeetCon.STANCE_PLUNGE && hadoDirecto.y < -0.1f)
                                        {
                                            lastHitter.FallingSword();
                                        }
                                        else if (lastHitter.currentStance == SteadyBeetCon.STANCE_ROCKET && hadoDirecto.y > 0.1f)
                                        {
                                            lastHitter.Blastoff();
                                        }
                                        else if (
                                            lastHitter.currentStance == SteadyBeetCon.STANCE_FLIP_UP
                                            || lastHitter.currentStance == SteadyBeetCon.STANCE_FLIP_DOWN
                                            || freshThrow
                                        )
                                        {
                                            kaboom = false;
                                        }
                                    }
                                }
                                else
                                {
                                    kaboom = false;
                                    beetle.barrierCharges--;
                                    HadoBounce(-hadoDirecto, 0.5f, beetle);
                                }

                                if (kaboom)
                                {
                                    Poof();
                                }
                            }
                        }
                        else
                        {
                            // Non-beetle contacts: terrain reflects the hado with -0.1 power, sand
                            // is struck with the current power and pops it, and reflective objects
                            // reflect it with their own reflectiveBoost.
                            if (col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_WALL)
                            {
                                HadoBounce(FindBounce(), -0.1f, lastHitter);
                            }
                            else if (col.gameObject.GetComponent<SandScript>() == true)
                            {
                                col.gameObject.GetComponent<SandScript>().HitSand(hadoPowa);
                                Poof();
                            }
                            else if (col.transform.root.GetComponent<HadoreflectiveScript>() == true)
                            {
                                HadoBounce(FindBounce(), col.transform.root.GetComponent<HadoreflectiveScript>().reflectiveBoost, lastHitter);
                            }
                            else if (col.GetComponent<HadoScript>() == true)
                            {
                                // Two hados in the same class (both at least 1, or both below 1)
                                // annihilate. The comparisons are mirrored so that, when each hado
                                // handles the contact, only the one with higher power spawns the
                                // shared explosion, with ties going to smaller x, then larger y,
                                // then lower playerNumber. For the same player, the older one (age
                                // ≥) spawns it.
                                HadoScript hdo = col.GetComponent<HadoScript>();

                                if ((hadoPowa >= 1f && hdo.hadoPowa >= 1f) || (hadoPowa < 1f && hdo.hadoPowa < 1f))
                                {
                                    if (hadoPowa == hdo.hadoPowa)
                                    {
                                        if (transform.position.x == hdo.transform.position.x)
                                        {
                                            if (transform.position.y == hdo.transform.position.y)
                                            {
                                                if (lastHitter.playerNumber == hdo.lastHitter.playerNumber)
                                                {
                                                    if (age >= hdo.age)
                                                    {
                                                        Explosion((transform.position + hdo.transform.position) / 2f, lastHitter.playerColor, hdo.lastHitter.playerColor);
                                                    }
                                                }
                                                else if (lastHitter.playerNumber < hdo.lastHitter.playerNumber)
                                                {
                                                    Explosion((transform.position + hdo.transform.position) / 2f, lastHitter.playerColor, hdo.lastHitter.playerColor);
                                                }
                                            }
                                            else if (transform.position.y > hdo.transform.position.y)
                                            {
                                                Explosion((transform.position + hdo.transform.position) / 2f, lastHitter.playerColor, hdo.lastHitter.playerColor);
                                            }
                                        }
                                        else if (transform.position.x < hdo.transform.position.x)
                                        {
                                            Explosion((transform.position + hdo.transform.position) / 2f, lastHitter.playerColor, hdo.lastHitter.playerColor);
                                        }
                                    }
                                    else if (hadoPowa > hdo.hadoPowa)
                                    {
                                        Explosion((transform.position + hdo.transform.position) / 2f, lastHitter.playerColor, hdo.lastHitter.playerColor);
                                    }

                                    // Destroy(this) removes only the component, and OnDestroy then
                                    // destroys its GameObject as well.
                                    Destroy(hdo.gameObject);
                                    Destroy(this);
                                }
                                else
                                {
                                    // Mixed classes: only the weaker hado reacts. Head-on it pops;
                                    // otherwise it takes the strong hado's component on the axis
                                    // where it has none, gains 0.25 power and changes owner. Weak
                                    // (0,1) meeting strong (1,0) leaves as (1,1); weak (1,1)
                                    // meeting strong (0,-1) leaves as (1,-1).
                                    if (hadoPowa < 1f && hdo.hadoPowa >= 1f)
                                    {
                                        if (hadoDirecto == hdo.hadoDirecto * -1f)
                                        {
                                            Poof();
                                        }
                                        else
                                        {
                                            Vector2 strongDirection = hdo.hadoDirecto;

                                            if (hadoDirecto.x == 0f && strongDirection.x != 0f)
                                            {
                                                HadoBounce(new Vector2(strongDirection.x, hadoDirecto.y), 0.25f, hdo.lastHitter);
                                            }
                                            else if (hadoDirecto.y == 0f && strongDirection.y != 0f)
                                            {
                                                HadoBounce(new Vector2(hadoDirecto.x, strongDirection.y), 0.25f, hdo.lastHitter);
                                            }
                                            else if (strongDirection.x == 0f && hadoDirecto.x * hadoDirecto.y != 0f)
                                            {
                                                HadoBounce(new Vector2(hadoDirecto.x, strongDirection.y), 0.25f, hdo.lastHitter);
                                            }
                                            else if (strongDirection.y == 0f && hadoDirecto.x * hadoDirecto.y != 0f)
                                            {
                                                HadoBounce(new Vector2(strongDirection.x, hadoDirecto.y), 0.25f, hdo.lastHitter);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (
                                col.transform.root.GetComponent<HunterBuilder>() == true
                                || col.transform.root.GetComponent<ThornScript>() == true
                            )
                            {
                                kaboom = false;
                            }
                            else if (col.transform.root.GetComponent<FallingAcidScript>() == true)
                            {
                                col.transform.root.GetComponent<FallingAcidScript>().Splat(lastHitter);
                                kaboom = false;
                            }
                            else if (col.transform.root.GetComponent<JellyAcidScript>() == true)
                            {
                                col.transform.root.GetComponent<JellyAcidScript>().Splat(lastHitter);
                                kaboom = false;
                            }
                            else if (
                                col.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE
                                && col.gameObject.layer != SkullptorScript.LAYER_BUGSPLOSION
                                && col.transform.root != lastHitter
                            )
                            {
                                // Any other collider pops the hado, except objects on the
                                // atmosphere or bugsplosion layers.
                                Poof();
                            }
                        }
                    }
                }
            }
        }
    }


	/// <summary>
	/// The vertical part is forced to -1 when "facing the ball" matches the flip type (a front flip
	/// facing it, or a back flip facing away) and to +1 otherwise. The horizontal part is pushed
	/// one unit away from the beetle unless it is already ±1, and a straight-up result is tilted
	/// sideways. A hado moving (-1,0) toward a beetle on its left that faces it and back-flips gets
	/// y=1 and x=-1+1=0, then is tilted to (-1,1).
	/// </summary>
	Vector2 FindFlipBounce(bool frontFlip, SteadyBeetCon beetHit)
	{
		Vector2 bdir = hadoDirecto;
		bool facingBall = false;

		if (((beetHit.theOrienter > 0 && beetHit.transform.position.x < transform.position.x) || (beetHit.theOrienter < 0 && beetHit.transform.position.x > transform.position.x)))
		{
			facingBall = true;
		}
		
		if (facingBall == frontFlip)
		{
			bdir = new Vector2(bdir.x, -1f);
		}
		else
		{
			bdir = new Vector2(bdir.x, 1f);
		}

		if (beetHit.transform.position.x < transform.position.x)
		{
			if (hadoDirecto.x < 1f)
			{
				bdir = new Vector2(hadoDirecto.x + 1f, bdir.y);
			}
		}
		else
		{
			if (hadoDirecto.x > -1f)
			{
				bdir = new Vector2(hadoDirecto.x - 1f, bdir.y);
			}
		}

		if (bdir.x == 0f && bdir.y == 1f)
		{
			float xdir = 1f;

			if (!frontFlip)
			{
				xdir = -1f;
			}

			bdir = new Vector2(xdir, 1f);
		}

		return bdir;
	}


	/// <summary>
	/// Axis-aligned travel simply reverses. Diagonal travel probes 0.5 units along each of its axes
	/// and lets XYBounceSwapper flip whichever components hit; a zero direction returns zero.
	/// </summary>
	Vector2 FindBounce()
	{
		Vector2 bdir = Vector2.zero;

		Vector2 leftProbe = new Vector2(transform.position.x - 0.5f, transform.position.y);
		Vector2 rightProbe = new Vector2(transform.position.x + 0.5f, transform.position.y);
		Vector2 upProbe = new Vector2(transform.position.x, transform.position.y + 0.5f);
		Vector2 downProbe = new Vector2(transform.position.x, transform.position.y - 0.5f);

		if (hadoDirecto.x == 0f && hadoDirecto.y != 0f)
		{
			bdir = new Vector2(0f, -hadoDirecto.y);
		}
		else if (hadoDirecto.x != 0f && hadoDirecto.y == 0f)
		{
			bdir = new Vector2(-hadoDirecto.x, 0f);
		}
		else if (hadoDirecto.x > 0f && hadoDirecto.y > 0f)
		{
			bdir = XYBounceSwapper(rightProbe, upProbe);
		}
		else if (hadoDirecto.x < 0f && hadoDirecto.y > 0f)
		{
			bdir = XYBounceSwapper(leftProbe, upProbe);
		}
		else if (hadoDirecto.x > 0f && hadoDirecto.y < 0f)
		{
			bdir = XYBounceSwapper(rightProbe, downProbe);
		}
		else if (hadoDirecto.x < 0f && hadoDirecto.y < 0f)
		{
			bdir = XYBounceSwapper(leftProbe, downProbe);
		}

		return bdir;
	}


	/// <summary>
	/// Linecasts against ground, walls and hazards flip each blocked component, so a floor hit
	/// turns (1,-1) into (1,1) and a corner reverses both. If neither probe hits, a 0.5-unit ray is
	/// cast backwards on the default layers. Clear space reverses the shot, anything there pops it,
	/// and in that case the unflipped direction is still returned.
	/// </summary>
	Vector2 XYBounceSwapper(Vector2 xRay, Vector2 yRay)
	{
		bool wallFound = false;

		RaycastHit2D hitX = Physics2D.Linecast(transform.position, xRay, bounceLayermask);
		RaycastHit2D hitY = Physics2D.Linecast(transform.position, yRay, bounceLayermask);

		float newX = hadoDirecto.x;
		float newY = hadoDirecto.y;

		if (hitX.collider != null)
		{
			wallFound = true;
			newX *= -1f;
		}

		if (hitY.collider != null)
		{
			wallFound = true;
			newY *= -1f;
		}

		if (!wallFound)
		{
			RaycastHit2D hitBehind = Physics2D.Raycast(transform.position, -hadoDirecto, 0.5f);

			if (hitBehind.collider == null)
			{
				newX *= -1f;
				newY *= -1f;
			}
			else
			{
				Poof();
			}
		}

		return new Vector2(newX, newY);
	}


	/// <summary>
	/// Plays the pop sound and spawns a colored flash before destroying; Delete skips both.
	/// </summary>
	private void Poof()
	{
		SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxHadoPop);

		HadoSpawnHitFlash();
		Destroy(gameObject);
	}


	/// <summary>
	/// Flash strength is 2 at power 1 or more and 1 below, tinted with lastHitter's palette;
	/// launcher rockets get no flash.
	/// </summary>
	private void HadoSpawnHitFlash()
	{
		if (!launcherRocket)
		{
			int flashStrength = 1;

			if (hadoPowa >= 1f)
			{
				flashStrength = 2;
			}

			GameObject flash = Instantiate(hitflash, transform.position, Quaternion.identity);
			flash.GetComponent<Animator>().SetInteger("Strength", flashStrength);
			flash.GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", SkullptorScript.theSkullptor.nrgColorList[lastHitter.playerColor][0]);
			flash.GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", SkullptorScript.theSkullptor.nrgColorList[lastHitter.playerColor][1]);
			flash.GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", SkullptorScript.theSkullptor.nrgColorList[lastHitter.playerColor][2]);
			flash.GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", SkullptorScript.theSkullptor.nrgColorList[lastHitter.playerColor][3]);
			flash.SetActive(true);
		}
	}


	/// <summary>
	/// Uses the big prefab for ordinary hados at power 1 or more and for mega blasters, and the
	/// small one otherwise. Slots one and three take the first player's palette and slots two and
	/// four the second's, so a clash between two players mixes both colors. causer credits
	/// lastHitter.
	/// </summary>
	private void Explosion(Vector3 sploadPoint, int playerColorOne, int playerColorTwo)
	{
		GameObject explosionPrefab = smallSplosion;

		if ((hadoPowa >= 1f && blasterGrade == BLASTER_GRADE_NONE) || blasterGrade == BLASTER_GRADE_MEGA)
		{
			explosionPrefab = bigSplosion;
		}

		GameObject explosion = Instantiate(explosionPrefab, sploadPoint, Quaternion.identity);
		explosion.GetComponent<EnviroExplosionScript>().causer = lastHitter;
		explosion.GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", SkullptorScript.theSkullptor.nrgColorList[playerColorOne][0]);
		explosion.GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", SkullptorScript.theSkullptor.nrgColorList[playerColorTwo][1]);
		explosion.GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", SkullptorScript.theSkullptor.nrgColorList[playerColorOne][2]);
		explosion.GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", SkullptorScript.theSkullptor.nrgColorList[playerColorTwo][3]);
	}


	/// <summary>
	/// Makes removing just this component, as Destroy(this) in HadoAction does, also remove the
	/// whole hado.
	/// </summary>
	private void OnDestroy()
	{
		Destroy(gameObject);
	}
}
