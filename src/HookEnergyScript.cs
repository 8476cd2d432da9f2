/*
 * Energy hitbox of a hook attack owned by bossScript. It lives for myLifespan, or ends as soon as
 * it moves downward, after which BeginLife returns the owner to the airborne stance. HitVictem
 * uses hitList to launch each beetle or throwable root at most once per activation. It settles
 * clashes with comet stances by comparing hookLevel with cometLevel, and crouching beetles block
 * it. HadoHit turns hados upward in the owner's facing direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HookEnergyScript : EnergyFormBase
{
	public float myLifespan;
	public float myForce;

	/// <summary>
	/// Roots already launched during this activation; cleared in OnDisable so a reused object can
	/// hit them again.
	/// </summary>
	private List<Transform> hitList = new List<Transform>();

	private int myOrient;
	private float prevY;


	private void OnEnable()
	{
		StartCoroutine("BeginLife");

		// Facing is captured at enable, so launch directions stay fixed even if the owner turns
		// mid-attack.
		myOrient = bossScript.theOrienter;

		// Starting one unit below the current height keeps the first FixedUpdate from reading the
		// hook as falling.
		prevY = transform.position.y - 1f;
		GetComponent<Animator>().SetInteger("AttackShape", forceShape);
		GetComponent<Animator>().SetInteger("AttackPower", forceGrade);
	}


	private void FixedUpdate()
	{
		if (transform.position.y < prevY)
		{
			Dissipate();
		}

		prevY = transform.position.y;
	}


	private void OnDisable()
	{
		hitList.Clear();
		prevY = -1000f;
	}


	public override void HitVictem(Collider2D col)
	{
		if (col.GetComponent<BarrierReflex>() == null && col.gameObject.layer != SkullptorScript.LAYER_FEELER)
		{
			Transform hitRoot = col.transform.root;

			if (hitRoot.GetComponent<SteadyBeetCon>() != null)
			{
				if (!hitList.Contains(hitRoot))
				{
					SteadyBeetCon hitBeetle = hitRoot.GetComponent<SteadyBeetCon>();
					float forceModo = 1f;
					int attackGrade = forceGrade;

					if (hitBeetle.currentStance == SteadyBeetCon.STANCE_COMET)
					{
						// Equal levels meeting head-on drop the owner to airborne; a higher hook
						// launches the comet beetle; in any other case the owner loses.
						if (bossScript.hookLevel == hitBeetle.cometLevel && hitBeetle.theOrienter == -bossScript.theOrienter)
						{
							bossScript.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
						}
						else if (bossScript.hookLevel > hitBeetle.cometLevel)
						{
							hitList.Add(hitRoot);
							hitBeetle.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
							hitBeetle.ApplyAttack(3, attackGrade, forceModo * SkullptorScript.theSkullptor.airStrikeForceMod, 0f, new Vector2(myOrient, 1f), bossScript, true);
							hitBeetle.DamageArea(hitBeetle.transform.position, attackGrade);
						}
						else
						{
							bossScript.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
						}
					}
					else if (hitBeetle.currentStance == SteadyBeetCon.STANCE_CROUCHING)
					{
						bossScript.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
						SkullptorScript.theSkullptor.PlaySound(bossScript.sfxHornTwang);
					}
					else
					{
						hitList.Add(hitRoot);

						hitBeetle.ApplyAttack(3, attackGrade, forceModo * SkullptorScript.theSkullptor.airStrikeForceMod, 0f, new Vector2(myOrient, 1f), bossScript, true);

						bossScript.SpawnHitFlash(attackGrade, (col.transform.position + transform.position)/2f);
					}
				}
			}
			else if (hitRoot.GetComponent<ThrowableScript>() != null)
			{
				if (!hitList.Contains(hitRoot))
				{
					ThrowableScript throwable = hitRoot.GetComponent<ThrowableScript>();

					hitList.Add(hitRoot);

					throwable.launcherLayer = transform.root.gameObject.layer;
					throwable.GetThrown(3, forceGrade, 2f, 0f, new Vector2(myOrient, 1f), bossScript);
					bossScript.SpawnHitFlash(forceGrade, (col.transform.position + transform.position)/2f);
				}
			}
			else if (col.transform.root.GetComponent<EnduranceCrystalScript>() == true)
			{
				col.transform.root.GetComponent<EnduranceCrystalScript>().HitCrystal(forceGrade);
			}
			else
			{
				// Crystals above are hit on every contact, since hitList does not guard them.
				// Other rigidbodies outside the bugsplosion layer are pushed with (orient×1000,
				// 1000) on every call.
				if (hitRoot.GetComponent<Rigidbody2D>() != null)
				{
					if (hitRoot.gameObject.layer != SkullptorScript.LAYER_BUGSPLOSION)
					{
						hitRoot.GetComponent<Rigidbody2D>().AddForce(new Vector2(myOrient * 1000, 1000));
					}
				}
			}
		}
	}


	/// <summary>
	/// Power gain by grade is 0.3 at 2 or more, 0.2 at 1 and 0.1 otherwise. The hado is sent to
	/// (orient,1) and credited to the owner, so facing -1 at grade 1 sends it to (-1,1) with +0.2.
	/// </summary>
	public void HadoHit(HadoScript theHado)
	{
		float bouncyForce = 0.1f;

		if (forceGrade >= 2)
		{
			bouncyForce = 0.3f;
		}
		else if (forceGrade > 0)
		{
			bouncyForce = 0.2f;
		}

		theHado.HadoBounce(new Vector2((float)myOrient, 1f), bouncyForce, bossScript);
	}


	IEnumerator BeginLife()
	{
		yield return new WaitForSeconds(myLifespan);
		Dissipate();
		bossScript.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
	}
}
