/*
 * A destructible block with three health stages derived from a float integrity. Awake attaches a
 * runestone radius and a damage overlay as children, then sets integrity and hit points from
 * startingHP. Collisions deal damage in proportion to impact speed, and attacks deal fixed
 * amounts. Each hit updates both animators' HP, and at zero Smash throws splinters, shakes the
 * camera, explodes and leaves a corpse. NextDirection steps myDirection around a cycle limited by
 * the block flags.
 */
using System.Collections;
using UnityEngine;

public class MovingBlockScript : MonoBehaviour
{
	public bool blockHorz;

	public bool blockVert;

	public float mSpeed = 10f;

	private Rigidbody2D myBody;

	private Vector2 myDirection = Vector2.left;

	public GameObject blockCorpse;

	public GameObject runestoneRadius;

	public GameObject runeDamage;

	public Transform splinter;

	public GameObject splosion;

	public Color[] myColors;

	public float maxIntegrity = 24f;

	public int startingHP = 3;

	public int hitPoints = 3;

	private Animator damageAnim;

	private float integrity;

	/// <summary>
	/// Collision damage below 0.5 is ignored; with damagePoint 25, that means an impact speed of at
	/// least 12.5.
	/// </summary>
	private float minDamage = 0.5f;

	private float damagePoint = 25f;

	private bool damageImmune;

	private void Awake()
	{
		GameObject radius = Object.Instantiate(runestoneRadius, base.transform.position, Quaternion.identity);
		radius.transform.parent = base.transform;
		radius.GetComponent<RunestoneRadiusScript>().myRSS = GetComponent<RunestoneScript>();
		GameObject damageOverlay = Object.Instantiate(runeDamage, base.transform.position, Quaternion.identity);
		damageOverlay.transform.parent = base.transform;
		damageAnim = damageOverlay.GetComponent<Animator>();
		damageOverlay.SetActive(true);
		// Starting integrity is 24 for 3 or more, 15.6 for 2, and 7.68 otherwise. Each value falls
		// in the band GetDamaged maps to the same HP: 15.6 is under 15.84 but not under 7.92.
		if (startingHP >= 3)
		{
			integrity = maxIntegrity;
			hitPoints = 3;
		}
		else if (startingHP >= 2)
		{
			integrity = maxIntegrity * 0.65f;
			hitPoints = 2;
		}
		else
		{
			integrity = maxIntegrity * 0.32f;
			hitPoints = 1;
		}
		damageAnim.SetInteger("HP", hitPoints);
		GetComponent<Animator>().SetInteger("HP", hitPoints);
	}

	public void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE)
		{
			// Damage scales with impact speed: a relative speed of 20 gives 0.8 damage.
			float damageAmount = col.relativeVelocity.magnitude / damagePoint;
			if (col.collider.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE)
			{
				GetDamaged(damageAmount, false);
			}
		}
	}

	public void GetAttacked(int attStr)
	{
		// Every attack throws 0 to 2 splinters before any damage is dealt.
		ThrowSplinters(0, 2);
		if (attStr >= 2)
		{
			GetDamaged(1f, true);
		}
		else if (attStr >= 1)
		{
			GetDamaged(0.1f, true);
		}
		else
		{
			GetDamaged(0.05f, true);
		}
	}

	private void NextDirection()
	{
		// With no flags set, the cycle is left, up, right, down, left. blockVert limits it to left
		// and right; blockHorz makes up and down bounce.
		if (myDirection == Vector2.left)
		{
			if (!blockVert)
			{
				myDirection = Vector2.up;
			}
			else
			{
				myDirection = Vector2.right;
			}
		}
		else if (myDirection == Vector2.down)
		{
			if (!blockHorz)
			{
				myDirection = Vector2.left;
			}
			else
			{
				myDirection = Vector2.up;
			}
		}
		else if (myDirection == Vector2.right)
		{
			if (!blockVert)
			{
				myDirection = Vector2.down;
			}
			else
			{
				myDirection = Vector2.left;
			}
		}
		else if (myDirection == Vector2.up)
		{
			if (!blockHorz)
			{
				myDirection = Vector2.right;
			}
			else
			{
				myDirection = Vector2.down;
			}
		}
	}

	public void GetDamaged(float damageAmount, bool directAttack)
	{
		// Direct attacks skip both the 0.5 minimum and the immunity window. Collision hits need at
		// least 0.5 damage and no active immunity.
		if ((damageImmune || !(damageAmount >= minDamage)) && !directAttack)
		{
			return;
		}
		SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTerrainDamage);
		// Every accepted hit, attacks included, starts 0.5 seconds of immunity to collision
		// damage.
		StartCoroutine("DamCooler");
		integrity -= damageAmount;
		// HP is recomputed from integrity as a share of the maximum: 66% or more gives 3, 33% or
		// more gives 2, zero or more gives 1, and below zero gives 0. For example, 24 minus a
		// strong attack of 1.0 gives 23, which is still 3.
		if (integrity >= maxIntegrity * 0.66f)
		{
			hitPoints = 3;
		}
		else if (integrity >= maxIntegrity * 0.33f)
		{
			hitPoints = 2;
		}
		else if (integrity >= maxIntegrity * 0f)
		{
			hitPoints = 1;
		}
		else
		{
			hitPoints = 0;
		}
		// At zero HP the block is smashed and returns, so the animators are not updated on the
		// destroyed object.
		if (hitPoints <= 0)
		{
			Smash();
			return;
		}
		damageAnim.SetInteger("HP", hitPoints);
		GetComponent<Animator>().SetInteger("HP", hitPoints);
	}

	private void ThrowSplinters(int min, int max)
	{
		// The int Random.Range excludes the upper bound, so max + 1 makes the count run from min
		// to max inclusive.
		int count = Random.Range(min, max + 1);
		for (int i = 0; i < count; i++)
		{
			Splinter();
		}
	}

	private IEnumerator DamCooler()
	{
		damageImmune = true;
		yield return new WaitForSeconds(0.5f);
		damageImmune = false;
	}

	public void Smash()
	{
		ThrowSplinters(5, 15);
		SkullptorScript.theSkullptor.ShakeCamera(0.2f, 0.5f);
		SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxBranchBreak);
		Explode();
		Object.Instantiate(blockCorpse, base.transform.position, Quaternion.identity);
		Object.Destroy(base.gameObject);
	}

	private void Splinter()
	{
		// Each splinter appears at a random point inside the block's local-scale footprint. It
		// gets a random push from -100 to 99 on each axis.
		float x = Random.Range(base.transform.position.x - base.transform.localScale.x / 2f, base.transform.position.x + base.transform.localScale.x / 2f);
		float y = Random.Range(base.transform.position.y - base.transform.localScale.y / 2f, base.transform.position.y + base.transform.localScale.y / 2f);
		Component bit = Object.Instantiate(splinter, new Vector3(x, y, base.transform.position.z), Quaternion.identity);
		bit.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Splinters";
		bit.GetComponent<BitsDancerScript>().bitColors = myColors;
		bit.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)));
	}

	private void Explode()
	{
		// The explosion's causer is explicitly set to null.
		Object.Instantiate(splosion, base.transform.position, Quaternion.identity).GetComponent<EnviroExplosionScript>().causer = null;
	}
}
