/*
 * Runs one destructible terrain block on the level's tile grid. Collisions and attacks lower a
 * continuous integrity value, which maps to 3, 2, 1 or 0 hit points and to the block's animation
 * frame. Any hit above 1 damage spreads the excess to neighbouring blocks found through the
 * level's tile map. At zero hit points Smash triggers attached hazards, breaks the tile, leaves
 * nubs on the surviving neighbours and spawns effects chosen by curTheme before removing the
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class TerrainScript : MonoBehaviour {
	public GameObject debugBug;

	/// <summary>
	/// Impact speed is divided by this, so a relative speed of 25 deals 1 damage, and anything
	/// under 12.5 falls below minDamage and is ignored unless the hit is direct.
	/// </summary>
	float damagePoint = 25f;
	float minDamage = 0.5f;
	float flashSpeed = 0.05f;
	float flashAmount = 0.5f;

	public float maxIntegrity = 6f;
	/// <summary>
	/// Continuous health behind hitPoints; thresholds at 66 % and 33 % of maxIntegrity pick the
	/// hit-point level.
	/// </summary>
	float integrity;

    public bool hadoreflective = false;

    public bool specialTerrain = false;
    public GameObject specialCorpse;

	public bool indestructable = false;

	/// <summary>
	/// Read once in Awake: 3 or more starts at full integrity, 2 starts at 65 % and anything lower
	/// at 32 %.
	/// </summary>
	public int startingHP = 3;
	public int hitPoints = 3;

	/// <summary>
	/// Set for 0.5 s after each accepted hit; it blocks only non-direct damage.
	/// </summary>
	bool damageImmune = false;

	public Transform splinter;

	public Color[] myColors;

	public GameObject sparkFizzle;
    public GameObject fragmentCorpse;
	public GameObject smallSplosion;
	public GameObject bigSplosion;
	public GameObject boneSpur;
    public GameObject acidDrop;

	public GameObject ectoBranch;

	public GameObject runsestoneRadius;
	public GameObject runeDamage;
	public GameObject runeNubDamage;
	public Material runestoneMat;

	public TRanim myAnimator;
	public int curTheme;
		/// <summary>
		/// Theme ids compared against curTheme to pick decorations and death effects; MakeNub also
		/// passes the value to the nub animator.
		/// </summary>
		public const int TTHEME_PAINWOOD = 1;
		public const int TTHEME_GHOSTWOOD = 4;
		public const int TTHEME_GIRDER = 3;
		public const int TTHEME_DEEPWOOD = 2;
		public const int TTHEME_RUNESTONE = 5;
		public const int TTHEME_BONE = 6;
		public const int TTHEME_MACHINE = 7;
		public const int TTHEME_CHEMWIRE = 8;
        public const int TTHEME_GREY = 9;


	public int branchType;

	bool specialDeath;

	public GameObject nub;
		public const int NUB_UP = 0;
		public const int NUB_DOWN = 1;
		public const int NUB_LEFT = 2;
		public const int NUB_RIGHT = 3;

	/// <summary>
	/// Grid cell this block sits in; while it is null, Smash does nothing and CheckTerra finds no
	/// neighbours.
	/// </summary>
	public Tile myTile;

	public bool checkUp;
	public bool checkDown;
	public bool checkLeft;
	public bool checkRight;

	public bool horzWire;
	public bool vertWire;

	public GameObject topFlufObject;
	public GameObject frontFlufObject;
	public GameObject halloweenFluf;

	public ThornScript attThorns;
	public MushroomScript attMushroom;
	public List<GnarledThornScript> attGnarlThorns;
	public AcidFaucetScript attAcidPipe;

	public bool walkAI;

	/// <summary>
	/// One-shot explosion flags: MachineBurst fires the small one first and clears each flag, so
	/// each explosion happens at most once.
	/// </summary>
	public bool smallSpload;
	public bool bigSpload;

	void Awake (){
		myAnimator = GetComponent<TRanim>();
        if(curTheme == TTHEME_BONE || curTheme == TTHEME_CHEMWIRE || curTheme == TTHEME_GHOSTWOOD){
            specialDeath = true;
        }

        // A trigger collider shrunk to a tenth of its starting size is added at runtime.
        BoxCollider2D myCollider = gameObject.AddComponent<BoxCollider2D>() as BoxCollider2D;
        myCollider.isTrigger = true;
        myCollider.size *= 0.1f;


		// With maxIntegrity 6, startingHP 2 gives integrity 3.9, which lies between 1.98 and 3.96
		// and so agrees with hitPoints 2 under GetDamaged's thresholds.
		if(startingHP >= 3){
			integrity = maxIntegrity;
			hitPoints = 3;
		}else if(startingHP >= 2){
			integrity = maxIntegrity * 0.65f;
			hitPoints = 2;

		}else{
			integrity = maxIntegrity * 0.32f;
			hitPoints = 1;
		}

        // Special terrain drives its own Animator HP parameter instead of TRanim; GetDamaged
        // repeats this split.
        if(!specialTerrain){
		    myAnimator.UpdateAnim (hitPoints);
        }else{
            GetComponent<Animator>().SetInteger("HP", hitPoints);
        }

		bool hasFluf = false;

		if(curTheme == TTHEME_RUNESTONE){
			GameObject runeRadius = Instantiate(runsestoneRadius, transform.position, Quaternion.identity);
			runeRadius.transform.parent = transform;
			runeRadius.GetComponent<RunestoneRadiusScript>().myRSS = GetComponent<RunestoneScript>();

			GameObject runeDamageFx = Instantiate(runeDamage, transform.position, Quaternion.identity);
			runeDamageFx.transform.parent = transform;
            runeDamageFx.SetActive(true);
		}else if(curTheme == TTHEME_PAINWOOD){
			// Branch types 1 and 8 get a top decoration half a unit up, with a 1 in 4 chance (1 in
			// 5 for girders).
			if(branchType == 1 || branchType == 8){
				if(UnityEngine.Random.Range(0,4) == 0){
					hasFluf = true;
					Instantiate(topFlufObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
				}
			}
		}else if(curTheme == TTHEME_DEEPWOOD){
			if(branchType == 1 || branchType == 8){
				if(UnityEngine.Random.Range(0,4) == 0){
					hasFluf = true;
					Instantiate(topFlufObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
				}
			}
			// Deepwood front decoration: a 1 in 3 chance for branch types outside the listed ones,
			// and only when no top decoration was placed.
			if(!hasFluf && branchType != 5 && branchType != 4 && branchType != 6 && branchType != 7 && branchType != 15 && branchType != 13 && branchType != 12 && branchType != 14 && UnityEngine.Random.Range(0,3) == 0){
                hasFluf = true;
				Instantiate(frontFlufObject, transform.position, Quaternion.identity);
			}
		}else if(curTheme == TTHEME_GHOSTWOOD){
			if(branchType == 1 || branchType == 8){
				if(UnityEngine.Random.Range(0,4) == 0){
					hasFluf = true;
					Instantiate(topFlufObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
				}
			}
		}else if(curTheme == TTHEME_GIRDER){
			if(branchType == 1 || branchType == 8){
				if(UnityEngine.Random.Range(0,5) == 0){
					hasFluf = true;
					Instantiate(topFlufObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
				}
			}
		}
        // The seasonal decoration is tried only on blocks without other decoration, during a
        // window read from the local clock, with a 1 in 8 chance, and it is mirrored half of the
        // time.
        if(!hasFluf){
            if(DateTime.Now.Month == 10 && DateTime.Now.Day == 31 || (DateTime.Now.Month == 11 && DateTime.Now.Day == 1 && (DateTime.Now.Hour < 7 && halloweenFluf != null))){
                if(UnityEngine.Random.Range(0, 8) == 0){
                    GameObject newFluf = Instantiate(halloweenFluf, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
                    if(UnityEngine.Random.Range(0, 2) == 0){
                        newFluf.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
            }
        }
	}

	void InitRunestoneRadius (){

	}

	IEnumerator DamCooler () {
		damageImmune = true;
		yield return new WaitForSeconds (0.5f);
		damageImmune = false;
	}

	public void GetHit (Collision2D col){
		// Damage is impact speed over damagePoint; hits from objects on the atmosphere layer are
		// dropped.
		float impactDamage = (col.relativeVelocity.magnitude) / damagePoint;

		if(!(col.collider.gameObject.layer == SkullptorScript.LAYER_ATMOSPHERE)){
			GetDamaged(impactDamage, false);
		}
	}

	public void GetAttacked (int attStr){
		// Attacks always throw 0 to 2 splinters and deal fixed direct damage: 1.5 at strength 2 or
		// more, 0.2 at strength 1 and 0.1 otherwise.
		ThrowSplinters(0, 2);
		if(attStr >= 2){
			GetDamaged(1.5f, true);
		}else if(attStr >= 1){
			GetDamaged(0.2f, true);
		}else{
			GetDamaged(0.1f, true);
		}

	}

	void MyTileStatus () {
		print (myTile);
		if (myTile == null){
			Smash();
		}
		
	}

	public void GetDamaged (float damount, bool directAttack){

		// Direct attacks skip both the minDamage floor and the cooldown.
		if((!damageImmune && damount >= minDamage) | directAttack){
			StartCoroutine(DamageFlash ());
			SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxTerrainDamage);
			StartCoroutine ("DamCooler");
			integrity -= damount;
			
			// Only the part above 1 spreads, so it fades by 1 per hop: a hit of 3.2 sends 2.2 to
			// the neighbours, they send 1.2 to theirs, and the 0.2 after that is under minDamage.
			// An echo back to this block arrives after 0.2 s, inside its 0.5 s immunity.
			float neighDam = damount - 1f;
			if(integrity >= maxIntegrity * 0.66f){
				hitPoints = 3;

			}else if(integrity >= maxIntegrity * 0.33f){
				hitPoints = 2;
					// Dropping to 2 or 1 hit points shatters attached gnarled thorns without a
					// full break, and this repeats on every hit at those levels.
					foreach(GnarledThornScript gts in attGnarlThorns){
						if (gts != null){
							gts.Shatter(false);

						}
					}
				
			}else if(integrity >= maxIntegrity * 0f){
				hitPoints = 1;
				foreach(GnarledThornScript gts in attGnarlThorns){
					if (gts != null){
						gts.Shatter(false);

					}
				}
			}else{
				hitPoints = 0;
			}

			if(neighDam > 0){
				HitNeighbors(neighDam);
			}
			if(curTheme == TTHEME_MACHINE && hitPoints < 3){
				MachineBurst();
			}
			if(hitPoints <= 0 && !indestructable){
				Smash ();
			}else{
				if(damount >= 1f){
					ThrowSplinters(0, 2);
				}
				
                if(!specialTerrain){
					// TRanim is never given 0, so an indestructible block at 0 hit points shows
					// the 1-hit-point frame.
					myAnimator.UpdateAnim(hitPoints > 0 ? hitPoints : 1);
                }else{
                    GetComponent<Animator>().SetInteger("HP", hitPoints);
                }
            }
		}
	}
		IEnumerator DamageFlash () {
			GetComponent<SpriteRenderer>().material.SetFloat ("_FlashAmount", flashAmount);

			yield return new WaitForSeconds(flashSpeed);

			GetComponent<SpriteRenderer>().material.SetFloat ("_FlashAmount", 0);
			
		}

		void ThrowSplinters (int min, int max){
			// The integer Random.Range excludes its upper bound, hence max + 1: (0, 2) yields 0, 1
			// or 2 splinters.
			int splinAmt = UnityEngine.Random.Range(min, max + 1);
			for(int i = 0; i < splinAmt; i++){
				Splinter();
			}
		}

		void ThornShrap(){
			print("Thorn Shrap.");
		}

		void RedThornShrap(){
			print("Red Thorn Shrap.");
		}

		public void Smash (){ 

			if(myTile != null){
				// Only the first attached hazard found, in the order thorns, mushroom, acid pipe,
				// is triggered.
				if(attThorns != null){
					attThorns.Destruct();
				}else if(attMushroom != null){
					attMushroom.Splat();
				}else if(attAcidPipe != null){
					attAcidPipe.Rupture();
				}
				
				foreach(GnarledThornScript gts in attGnarlThorns){
					if (gts != null){
						gts.Shatter(true);
					}
				}
				
				
				
				
				ThrowSplinters (2, 8);
				SkullptorScript.theSkullptor.ShakeCamera(0.2f, 0.5f);
				SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxBranchBreak);
				// Each neighbour takes 1 delayed damage, exactly minDamage, which leaves nothing
				// to spread further.
				HitNeighbors(1);
				// Nubs are placed before the tile breaks, and they hang on the neighbours, not on
				// this block.
				NubNeighbors();
				myTile.horzWire = false;
				myTile.vertWire = false;
				myTile.BreakTile();

				if(specialDeath){
					if(curTheme == TTHEME_GHOSTWOOD){
						GhostwoodRelease();
					}else if(curTheme == TTHEME_BONE){
						BoneFracture ();
					}else if(curTheme == TTHEME_CHEMWIRE){
						// A chemwire tile holding a spark explodes and loses the spark instead of
						// dripping acid.
						if(myTile.hasSpark){
							myTile.hasSpark = false;
							Instantiate(smallSplosion, transform.position, Quaternion.identity);
						}else{
							ChemBreak();
						}
						
					}
				}
                if(specialTerrain && specialCorpse != null){
                    Instantiate(specialCorpse, transform.position, Quaternion.identity);
                }

				// Fires any explosion flag that is still set, whatever the theme.
				MachineBurst();

                if(fragmentCorpse != null){
                    fragmentCorpse = Instantiate(fragmentCorpse, transform.position, Quaternion.identity);
                    // The spawned fragments take this block's palette, reading myColors entries 0
                    // to 2.
                    fragmentCorpse.GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", myColors[0]);
                    fragmentCorpse.GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", myColors[1]);
                    fragmentCorpse.GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", myColors[2]);
                    fragmentCorpse.GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", myColors[2]);
                }
				
				Destroy(gameObject);
			}
			
		}

        void GhostwoodRelease(){
			GameObject newEcto = Instantiate(ectoBranch, transform.position, Quaternion.identity);
			// The ghost branch copies this block's TRanim type so it keeps the same shape, and it
			// is activated explicitly.
			newEcto.GetComponent<TRanim>().myType = GetComponent<TRanim>().myType;
			newEcto.SetActive(true);
		}

        void BoneFracture (){
            // Spawns one to three bone spurs, each pushed with a random force of up to 500 on each
            // axis.
            int shardCount = UnityEngine.Random.Range(1, 4);
            for(int i = 0; i < shardCount; i++){
                Rigidbody2D shard = Instantiate(boneSpur, transform.position, Quaternion.identity).GetComponent<Rigidbody2D>() as Rigidbody2D;
                shard.AddForce(new Vector2(UnityEngine.Random.Range(-5f,5f)*100, UnityEngine.Random.Range(-5f,5f)*100));
            }
        }

		void MachineBurst () {
			if(smallSpload){
				smallSpload = false;
				Instantiate(smallSplosion, transform.position, Quaternion.identity);
			}else if(bigSpload){
				bigSpload = false;
				Instantiate(bigSplosion, transform.position, Quaternion.identity);
			}
			
		}

        void ChemBreak () {
            Instantiate(sparkFizzle, transform.position, Quaternion.identity);
            Instantiate(acidDrop, transform.position, Quaternion.identity);
			
		}

		void Splinter (){
			// Splinters start at a random point inside the block's scaled bounds and get a random
			// push of -100 to 99 on each axis.
			float newX = UnityEngine.Random.Range(transform.position.x - transform.localScale.x/2, transform.position.x + transform.localScale.x/2);
			float newY = UnityEngine.Random.Range (transform.position.y - transform.localScale.y/2, transform.position.y + transform.localScale.y/2);
			Transform newSplin = Instantiate(splinter, new Vector3(newX, newY, transform.position.z), Quaternion.identity);
			newSplin.GetComponent<SpriteRenderer>().sortingLayerName = "Splinters";
			newSplin.GetComponent<BitsDancerScript>().bitColors = myColors;
			newSplin.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100)));
		}

		/// <summary>
		/// Only directions whose check flag is set are tested. Missing or non-terrain neighbours
		/// come back null and are skipped. Each neighbour runs its delayed damage itself, so it
		/// still comes when this block is destroyed first.
		/// </summary>
		void HitNeighbors (float neighDam){
			List<TerrainScript> neighbours = new List<TerrainScript>();
			if(checkUp){
				neighbours.Add(CheckTerra(0, 1));
			}
			if(checkDown){

				neighbours.Add(CheckTerra(0, -1));
			}
			if(checkLeft){
				neighbours.Add(CheckTerra(-1, 0));
			}
			if(checkRight){

				neighbours.Add(CheckTerra(1, 0));
			}
			foreach(TerrainScript ts in neighbours){
				if(ts != null){
					ts.StartCoroutine(ts.DelayedDamage(neighDam));
				}
				
			}
		}

		/// <summary>
		/// The damage arrives 0.1 s after the hit as non-direct damage, so the neighbour's own
		/// minDamage and immunity apply to it.
		/// </summary>
		IEnumerator DelayedDamage (float dam){
			yield return new WaitForSeconds(0.1f);
			GetDamaged(dam, false);
		}

		void NubNeighbors () {
			if(checkUp && CheckTerra(0,1) != null){
				MakeNub(NUB_UP, transform.position, CheckTerra(0, 1).transform);
			}
			
			if(checkDown && CheckTerra(0, -1) != null){
				
				MakeNub(NUB_DOWN, transform.position, CheckTerra(0, -1).transform);
			}
			if(checkLeft && CheckTerra(-1, 0) != null){
				
				MakeNub(NUB_LEFT, transform.position, CheckTerra(-1, 0).transform);
			}
			if(checkRight && CheckTerra(1, 0) != null){

				MakeNub(NUB_RIGHT, transform.position, CheckTerra(1, 0).transform);
			}
		}

		void MakeNub (int nubType, Vector3 position, Transform parent){
			// The nub appears at this block's position but is parented to the neighbour, so it
			// moves with that neighbour and is destroyed with it.
			GameObject newNub = Instantiate(nub, transform.position, Quaternion.identity);
			// The theme goes to the animator as a float, so runestone 5 becomes 0.05.
			newNub.GetComponent<Animator>().SetFloat("Theme", curTheme / 100f);
			newNub.GetComponent<Animator>().SetInteger("Type", nubType);
			newNub.transform.parent = parent;
			// Runestone nubs swap in the runestone material and get a rune damage overlay of the
			// same Type.
			if(curTheme == TTHEME_RUNESTONE){
				newNub.GetComponent<SpriteRenderer>().material = runestoneMat;
				GameObject newRune = Instantiate(runeNubDamage, position, Quaternion.identity);
				newRune.GetComponent<Animator>().SetInteger("Type", nubType);
				newRune.transform.parent = newNub.transform;
			}
		}

		TerrainScript CheckTerra (int adjX, int adjY){
			TerrainScript returnVal = null;
			if(myTile != null){
				// Offsets outside the map give null: a tile at indexX 0 checked with adjX -1 fails
				// the bound.
				if(myTile.indexX + adjX >= 0 && myTile.indexX + adjX < SkullptorScript.theSkullptor.levelManager.levelMap.mapWidth && myTile.indexY + adjY >= 0 && myTile.indexY + adjY < SkullptorScript.theSkullptor.levelManager.levelMap.mapHeight){
					Tile toCheck = SkullptorScript.theSkullptor.levelManager.levelMap.tileMap[myTile.indexX + adjX, myTile.indexY + adjY];
					if(toCheck.myObject != null){
						if(toCheck.myObject.GetComponent<TerrainScript>()){
							returnVal = toCheck.myObject.GetComponent<TerrainScript>();
						}
					}
				}
			}
			
			return returnVal;
		}

	}
