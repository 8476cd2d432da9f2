/*
 * A breakable terrain piece that keeps a float integrity and maps it to three damage stages, shown
 * through the Animator integer "Dam". A collision deals speed divided by 25. It is ignored when
 * below 0.5 or during a 0.5 s cooldown. Energy-form triggers count as direct attacks and bypass
 * both checks. Once the stage falls to zero on a destructible piece, Smash throws splinters,
 * shakes the camera and plays a break sound.
 */
using UnityEngine;
using System.Collections;
using Rewired;
using System.Collections.Generic;

public class SpecialTerrainScript : MonoBehaviour
{
	private float integrity;
	public bool indestructable;
	private bool damageImmune = false;


	public Transform splinter;

	public Color[] myColors;
	
	private float damagePoint = 25f;
	private float minDamage = 0.5f;
	public float maxIntegrity = 6f;
	public int startingHP = 3;

	public int hitPoints = 3;

	public Animator myAnimator;


	
	// Use this for initialization
	void Awake () 
	{
		myAnimator = GetComponent<Animator>();

		// With the default maxIntegrity of 6, a startingHP of 2 gives 3.9, which lies between 1.98
		// and 3.96, so GetDamaged keeps it at stage 2. A startingHP of 1 gives 1.92, below 1.98,
		// so it stays at stage 1.
		if(startingHP >= 3)
		{
			integrity = maxIntegrity;
			hitPoints = 3;
		}
		else if(startingHP >= 2)
		{
			integrity = maxIntegrity * 0.65f;
			hitPoints = 2;
		}
		else
		{
			integrity = maxIntegrity * 0.32f;
			hitPoints = 1;
		}

		myAnimator.SetInteger("Dam", hitPoints);
	}

	IEnumerator DamCooler()
	{
		damageImmune = true;
		yield return new WaitForSeconds(0.5f);
		damageImmune = false;
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		GetHit(col);
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.GetComponent<EnergyFormBase>())
		{
			GetAttacked(col.gameObject.GetComponent<EnergyFormBase>().forceGrade);
		}
	}

	public void GetHit(Collision2D col)
	{
		float damage = col.relativeVelocity.magnitude/damagePoint;
		
		if(col.collider.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE)
		{
			GetDamaged(damage, false);
		}
	}

	/// <summary>
	/// Every attack throws 1 to 4 splinters because ThrowSplinters passes max+1. A grade of 2 or
	/// more deals 1, which also throws the larger splinter burst in GetDamaged.
	/// </summary>
	public void GetAttacked(int attStr)
	{
		ThrowSplinters(1, 4);
		if(attStr >= 2)
		{
			GetDamaged(1f, true);
		}
		else if(attStr >= 1)
		{
			GetDamaged(0.1f, true);
		}
		else
		{
			GetDamaged(0.05f, true);
		}
	}
	
	public void GetDamaged(float damount, bool directAttack)
	{
		// Once hitPoints reaches 0, whether through Smash or on an indestructable piece, every
		// later hit is ignored.
		if(hitPoints > 0)
		{
			if((damageImmune == false && damount >= minDamage)  || directAttack == true)
			{
				StartCoroutine("DamCooler");

				
				integrity -= damount;
				
				// Example: integrity 6 minus a direct 1 gives 5, which is at least 3.96, so the
				// piece stays at stage 3. Integrity of exactly 0 still counts as stage 1; it must
				// go negative to reach 0.
				if(integrity >= maxIntegrity * 0.66f)
				{
					hitPoints = 3;
				}
				else if(integrity >= maxIntegrity * 0.33f)
				{
					hitPoints = 2;
				}
				else if(integrity >= maxIntegrity * 0f)
				{
					hitPoints = 1;
				}
				else
				{
					hitPoints = 0;
				}
				
				if(hitPoints <= 0 && indestructable == false)
				{
					Smash();
				}
				else
				{
					if(damount >= 1)
					{
						ThrowSplinters(3, 10);
					}
					
					myAnimator.SetInteger("Dam", hitPoints);
					SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTerrainDamage);
				}
			}
		}
	}
	
	void ThrowSplinters(int min, int max)
	{
		// Integer Random.Range excludes its upper bound, so adding 1 makes max reachable.
		int amount = Random.Range(min, max+1);

		for(int i = 0; i < amount; i++)
		{
			Splinter();
		}
	}
	
	public void Smash()
	{
		ThrowSplinters(30, 60);
		SkullptorScript.theSkullptor.ShakeCamera(0.2f, 0.5f);
		SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxBranchBreak);

		hitPoints = 0;
		myAnimator.SetInteger("Dam", 0);
	}
	
	void Splinter()
	{
		float randomX = Random.Range((transform.position.x - (transform.localScale.x/2)),(transform.position.x + (transform.localScale.x/2)));
		float randomY = Random.Range((transform.position.y - (transform.localScale.y/2)),(transform.position.y + (transform.localScale.y/2)));
		
		Transform splint =  Instantiate(splinter, new Vector3(randomX, randomY, transform.position.z), Quaternion.identity);
		splint.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Splinters";
		splint.GetComponent<BitsDancerScript>().bitColors = myColors;
		splint.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)));
	}
}
