/*
 * A destructible sand tile that raycasts to find which of its four sides touch ground, wall or
 * other sand, passes those flags to its Animator and switches its corner nub objects on or off.
 * Damage from collisions, energy triggers and repeated wind checks all goes through HitSand, which
 * flashes the sprite and spawns grains at most once per 0.2 s. HitSand destroys the tile once its
 * HP reaches zero. On destruction it asks nearby sand tiles to recheck their sides after a short
 * delay. The first side check waits until the level map reports ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SandScript : MonoBehaviour 
{
	private const int SPRITE_FULL = 0;
	private const int SPRITE_OPEN_TOP = 1;
	private const int SPRITE_OPEN_LEFT = 2;
	private const int SPRITE_OPEN_RIGHT = 3;
	private const int SPRITE_OPEN_TOPLEFT = 4;
	private const int SPRITE_OPEN_TOPRIGHT = 5;
	private const int SPRITE_OPEN_ALL = 6;
	private const int SPRITE_OPEN_LEFTRIGHT = 7;

	private const int SIDE_TOP = 0;
	private const int SIDE_LEFT = 1;
	private const int SIDE_RIGHT = 2;
	private const int SIDE_BOTTOM = 3;

	public Sprite[] sandSprites;
	private bool[] openSides;

	public GameObject sandGrain;
	public GameObject sandCorpse;
	public GameObject sandNubBottomRight;
	public GameObject sandNubBottomLeft;
	public GameObject sandNubTopRight;
	public GameObject sandNubTopLeft;

	private float damagePoint = 20f;
	private float sandHP = 3f;

	public Color[] myColors;

	/// <summary>
	/// Each layer number is turned into a one-bit mask so the masks can be OR-ed into the
	/// wind-shelter raycast mask in Awake.
	/// </summary>
	private int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND;
	private int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL;
	private int hazardLayerCheck = 1 << SkullptorScript.LAYER_HAZARD;
	private int terrainLayermask;

	private Animator myAnim;

	void Awake() 
	{
		myAnim = GetComponent<Animator>();
		openSides = new bool[4];

		terrainLayermask = groundLayerCheck | wallLayerCheck | hazardLayerCheck | (1 << SkullptorScript.LAYER_MISC_TERRAIN);
		// Random.Range on floats includes both ends, so starting HP lies between 2.9 and 4.5 and
		// tiles break after differing amounts of damage.
		sandHP += Random.Range(-0.1f, 1.5f);
	}
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(WaitForFirstCheck());

		// The first wind check comes 0 to 1 s after Start and then repeats every 0.5 to 0.75 s.
		// Each tile therefore checks wind on its own schedule.
		InvokeRepeating("WindCheck", Random.Range(0f, 1f), Random.Range(0.5f, 0.75f));
	}

	IEnumerator WaitForFirstCheck()
	{
		// Polls once per frame. Raycasting before the level map is ready would judge sides against
		// terrain that may not exist yet.
		while(SkullptorScript.theSkullptor.levelManager.levelMap.ready == false)
		{
			yield return null;
		}
		CheckSides();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void CallCheckSides()
	{
		StartCoroutine(CallCheckSidesDelay());
	}

	/// <summary>
	/// A neighbour calls this from DestroySand just before Destroy(gameObject). Unity removes the
	/// object only at the end of the frame, so waiting at least one frame keeps the dying tile out
	/// of the raycasts.
	/// </summary>
	IEnumerator CallCheckSidesDelay()
	{
		yield return new WaitForSeconds(0.001f);
		CheckSides();
	}

	/// <summary>
	/// Each side gets a 0.5-unit ray from the tile centre. A side is closed if any hit is on the
	/// ground or wall layer, or carries a SandScript, and sits under a different root transform.
	/// Otherwise the side is open.
	/// </summary>
	void CheckSides()
	{
		//Check Top
		bool sideClosed = false;
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.up, 0.5f);

		foreach(RaycastHit2D hit in hits)
		{
			if(hit.transform.gameObject.layer == SkullptorScript.LAYER_GROUND || hit.transform.gameObject.layer == SkullptorScript.LAYER_WALL || hit.transform.gameObject.GetComponent<SandScript>())
			{
				// The ray starts inside this tile's own collider. The root comparison drops that
				// hit and any hit under the same root hierarchy.
				if(hit.transform.root != transform.root)
				{
					openSides[SIDE_TOP] = false;
					sideClosed = true;
					break;
				}
			}
		}

		if(sideClosed == false)
		{
			openSides[SIDE_TOP] = true;
		}

		//Check Left
		sideClosed = false;
		hits = Physics2D.RaycastAll(transform.position, Vector2.left, 0.5f);
		
		foreach(RaycastHit2D hit in hits)
		{
			if(hit.transform.gameObject.layer == SkullptorScript.LAYER_GROUND || hit.transform.gameObject.layer == SkullptorScript.LAYER_WALL || hit.transform.gameObject.GetComponent<SandScript>())
			{
				
				if(hit.transform.root != transform.root)
				{
					openSides[SIDE_LEFT] = false;
					sideClosed = true;
					break;
				}
			}
		}
		
		if(sideClosed == false)
		{
			openSides[SIDE_LEFT] = true;
		}

		//Check Right
		sideClosed = false;
		hits = Physics2D.RaycastAll(transform.position, Vector2.right, 0.5f);
		
		foreach(RaycastHit2D hit in hits)
		{
			if(hit.transform.gameObject.layer == SkullptorScript.LAYER_GROUND || hit.transform.gameObject.layer == SkullptorScript.LAYER_WALL || hit.transform.gameObject.GetComponent<SandScript>())
			{
				
				if(hit.transform.root != transform.root)
				{
					openSides[SIDE_RIGHT] = false;
					sideClosed = true;
					break;
				}
			}
		}
		
		if(sideClosed == false)
		{
			openSides[SIDE_RIGHT] = true;
		}

		//Check Bottom
		hits = Physics2D.RaycastAll(transform.position, Vector2.down, 0.5f);
		sideClosed = false;
		
		foreach(RaycastHit2D hit in hits)
		{
			if(hit.transform.gameObject.layer == SkullptorScript.LAYER_GROUND || hit.transform.gameObject.layer == SkullptorScript.LAYER_WALL || hit.transform.gameObject.GetComponent<SandScript>())
			{
				
				if(hit.transform.root != transform.root)
				{
					openSides[SIDE_BOTTOM] = false;
					sideClosed = true;
					break;
				}
			}
		}
		
		if(sideClosed == false)
		{
			openSides[SIDE_BOTTOM] = true;
		}

		myAnim.SetBool("OpenTop", openSides[SIDE_TOP]);
		myAnim.SetBool("OpenLeft", openSides[SIDE_LEFT]);
		myAnim.SetBool("OpenRight", openSides[SIDE_RIGHT]);
		myAnim.SetBool("OpenBottom", openSides[SIDE_BOTTOM]);

		// Nubs depend on the openSides values written just above, so this call must stay after the
		// four side checks.
		CheckNubs();
	}

	void CheckNubs()
	{
		// Probes the point one unit left and half a unit down, the cell diagonal to the tile's
		// lower-left. The left nubs are only touched when the left side is open; otherwise they
		// keep their last active state.
		Collider2D[] hits = Physics2D.OverlapPointAll(transform.position + new Vector3(-1,-0.5f,0));
		bool cornerFilled = false;

		if(openSides[SIDE_LEFT])
		{
			
			foreach(Collider2D hit in hits)
			{
				if(hit.transform.gameObject.layer == SkullptorScript.LAYER_GROUND || hit.transform.gameObject.layer == SkullptorScript.LAYER_WALL || hit.transform.gameObject.GetComponent<SandScript>())
				{
					
					if(hit.transform.root != transform.root)
					{
						cornerFilled = true;
						break;
					}
				}
			}
			
			if(cornerFilled == false)
			{
				sandNubBottomLeft.SetActive(false);
			}
			else
			{
				sandNubBottomLeft.SetActive(true);
			}

			cornerFilled = false;
			hits = Physics2D.OverlapPointAll(transform.position + new Vector3(-1,0.5f,0));
				
			foreach(Collider2D hit in hits)
			{
				if(hit.transform.gameObject.layer == SkullptorScript.LAYER_GROUND || hit.transform.gameObject.layer == SkullptorScript.LAYER_WALL || hit.transform.gameObject.GetComponent<SandScript>())
				{
					
					if(hit.transform.root != transform.root)
					{
						cornerFilled = true;
						break;
					}
				}
			}
			
			if(cornerFilled == false)
			{
				sandNubTopLeft.SetActive(false);
			}
			else
			{
				sandNubTopLeft.SetActive(true);
			}
		}

		// This probe is taken even when the right side is closed, but its result is only read
		// inside the open-right branch.
		hits = Physics2D.OverlapPointAll(transform.position + new Vector3(1,-0.5f,0));
		cornerFilled = false;

		if(openSides[SIDE_RIGHT])
		{
			foreach(Collider2D hit in hits)
			{
				
				if(hit.transform.gameObject.layer == SkullptorScript.LAYER_GROUND || hit.transform.gameObject.layer == SkullptorScript.LAYER_WALL || hit.transform.gameObject.GetComponent<SandScript>())
				{
					
					if(hit.transform.root != transform.root)
					{
						cornerFilled = true;
						break;
					}
				}
			}
			
			if(cornerFilled == false)
			{
				sandNubBottomRight.SetActive(false);
			}
			else
			{
				sandNubBottomRight.SetActive(true);
			}


			cornerFilled = false;
			hits = Physics2D.OverlapPointAll(transform.position + new Vector3(1,0.5f,0));
				
			foreach(Collider2D hit in hits)
			{
				
				if(hit.transform.gameObject.layer == SkullptorScript.LAYER_GROUND || hit.transform.gameObject.layer == SkullptorScript.LAYER_WALL || hit.transform.gameObject.GetComponent<SandScript>())
				{
					
					if(hit.transform.root != transform.root)
					{
						cornerFilled = true;
						break;
					}
				}
			}
			
			if(cornerFilled == false)
			{
				sandNubTopRight.SetActive(false);
			}
			else
			{
				sandNubTopRight.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Stopping by name before restarting means each call begins a fresh 0.2 s window rather than
	/// letting an older one end it early.
	/// </summary>
	void PartiCool()
	{
		StopCoroutine("PartiCooler");
		StartCoroutine("PartiCooler");
	}
	
	bool particooling = false;
	
	IEnumerator PartiCooler()
	{
		particooling = true;
		yield return new WaitForSeconds(0.2f);
		particooling = false;
	}

	/// <summary>
	/// Example: HP 3.5 and damage 1.5 leaves 2.0, so the tile flashes and spawns one grain. A
	/// second hit within 0.2 s still flashes and subtracts HP but spawns no grain.
	/// </summary>
	public void HitSand(float damage)
	{
		sandHP -= damage;

		if(sandHP <= 0)
		{
			DestroySand();
		}
		else
		{
			StartCoroutine(DamageFlash());

			if(particooling == false)
			{
				PartiCool();
				SpawnGrain();
			}
		}
	}

	float flashSpeed = 0.05f;
	float flashAmount = 0.5f;
	
	IEnumerator DamageFlash()
	{
		// Sets the shader's _FlashAmount property to 0.5 for 0.05 s and then back to 0.
		GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", flashAmount);
		yield return new WaitForSeconds(flashSpeed);
		GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0f);
	}

	void SpawnGrain()
	{
		// Picks a random point inside a box the size of localScale centred on the tile.
		float randomX = Random.Range((transform.position.x - (transform.localScale.x/2)),(transform.position.x + (transform.localScale.x/2)));
		float randomY = Random.Range((transform.position.y - (transform.localScale.y/2)),(transform.position.y + (transform.localScale.y/2)));

		GameObject grain = Instantiate(sandGrain, new Vector3(randomX, randomY, 0), Quaternion.identity);
		grain.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Splinters";
		grain.GetComponent<BitsDancerScript>().bitColors = myColors;
		// Integer Random.Range excludes its upper bound, so each force component runs from -100 to
		// 99.
		grain.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)));
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		// Damage is impact speed divided by 20. A relative speed of 10 gives 0.5. Only speeds
		// above 0.2 pass the 0.01 threshold, and contacts with the atmosphere layer never count.
		float damage = col.relativeVelocity.magnitude/damagePoint;

		if(damage > 0.01f)
		{	
			if(col.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE)
			{
				HitSand(damage);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.layer == SkullptorScript.LAYER_BUGSPLOSION)
		{
			int attStr = 0;
			
			if(col.GetComponent<EnergyFormBase>())
			{
				attStr = col.GetComponent<EnergyFormBase>().forceGrade;
				TriggerHit(attStr);
			}
		}
	}

	/// <summary>
	/// Grade 0 deals 0.1, grade 1 deals 1.5 and grade 2 deals 100, which exceeds the 4.5 HP
	/// maximum. Any other grade deals nothing.
	/// </summary>
	void TriggerHit(int strength)
	{
		if(strength == 0)
		{
			HitSand(0.1f);
		}
		
		if(strength == 1)
		{
			HitSand(1.5f);
		}

		if(strength == 2)
		{
			HitSand(100f);
		}
	}

	void WindCheck()
	{
		Collider2D[] hits = Physics2D.OverlapPointAll(transform.position);

		foreach(Collider2D hit in hits)
		{
			if(hit.GetComponent<WindScript>())
			{
				WindScript windThing = hit.GetComponent<WindScript>();
				Vector2 windSource = Vector2.zero;
				
				// The wind source is projected onto this tile's column for vertical wind, or onto
				// its row otherwise. The shelter ray then runs straight back toward the source.
				if(windThing.vertWind)
				{
					windSource = new Vector2(transform.position.x,	windThing.windSource.y);
				}
				else
				{
					windSource = new Vector2(windThing.windSource.x, transform.position.y);
					
				}

				float windDistance = Vector2.Distance(transform.position, windSource);
				// The ray points opposite to windDirection and only reaches the projected source.
				// Terrain behind the source cannot shelter the tile.
				RaycastHit2D[] hits2 = Physics2D.RaycastAll(transform.position, -windThing.windDirection, windDistance, terrainLayermask);
				
				bool sheltered = false;
				
				foreach(RaycastHit2D hit2 in hits2)
				{
					if(hit2.transform.root != transform.root)
					{
						sheltered = true;
						break;
					}
				}
				
				if(windThing.blowing == true && sheltered == false)
				{
					// Each tick deals 0.01 plus one hundredth of the wind strength. A strength of
					// 50 gives 0.51 per tick.
					HitSand(0.01f + (windThing.windStrength/100f));
				}
			}
		}
	}

	public void DestroySand()
	{
		// This 2-by-2 box centred on the tile covers all eight neighbouring cells, diagonals
		// included, on the misc-terrain layer only.
		Collider2D[] neighbors = Physics2D.OverlapAreaAll((Vector2)transform.position + new Vector2(-1, 1), (Vector2)transform.position + new Vector2(1, -1), 1 << SkullptorScript.LAYER_MISC_TERRAIN);
		
		foreach(Collider2D neighbor in neighbors)
		{
			if(neighbor.GetComponent<SandScript>())
			{
				neighbor.GetComponent<SandScript>().CallCheckSides();
			}
		}

		for(int i = 0; i < 4; i++)
		{
			SpawnGrain();
		}

		// The corpse is spawned before Destroy so it takes the tile's position while the tile
		// still exists.
		Instantiate(sandCorpse, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
