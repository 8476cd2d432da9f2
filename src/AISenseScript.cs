/*
 * Senses the surroundings on timers and steers the parent beetle, mostly by calling
 * AIControlScript.Turning, plus flight and attack helpers. CheckPath runs every 0.05 s and first
 * probes a 1-unit circle for hazards and arena bounds. If nothing is found there, it falls back to
 * the level tile map and a foot probe one unit ahead. WatchBack turns toward player beetles or
 * foreign projectiles behind, CheckLandingSafe looks for safe ground while airborne, and
 * ClumpStuckCheck nudges the beetle when it stalls on misc terrain. CheckPath writes onMiscTerr,
 * which ClumpStuckCheck reads, and attackCooling is shared between the attack routines and
 * AttackCooler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class AISenseScript : MonoBehaviour {

	public AIControlScript myBrain;
	public SteadyBeetCon myScript;
	public bool attackCooling = false;
	public bool landlubber = true;
	private bool checkGroundAhead = true;
	public ColliderMapScript theMap;
	public MapLocatonUpdaterScript myLoc;
	public float cooldownTime = 0.25f;
	public bool standsStill = false;
	public bool deflectHado = false;
	/// <summary>
	/// Reset at the start of each CheckPath and set only when a blocked tile ahead holds misc
	/// terrain at the foot probe.
	/// </summary>
	private bool onMiscTerr = false;

	private Vector3 lastPos;

	void Start () {
		theMap = SkullptorScript.theSkullptor.levelManager.levelMap;
		myBrain = transform.root.GetComponent<AIControlScript>();
		myScript = transform.root.GetComponent<SteadyBeetCon>();
		myLoc = myScript.GetComponent<MapLocatonUpdaterScript>();
		InvokeRepeating("CheckPath", 0.1f, 0.05f);
		InvokeRepeating("WatchBack", 0.25f, 0.25f);
		if(landlubber) {
			InvokeRepeating("CheckLandingSafe", 0.25f, 0.25f);
		}
		// Seeded one unit below the current position, so the first ClumpStuckCheck cannot see an
		// unchanged position.
		lastPos = transform.position - new Vector3(0, 1f, 0);
		if(!standsStill) {
			InvokeRepeating("ClumpStuckCheck", 0.1f, 0.1f);
		}
		StartingTasks();
	}
	public virtual void StartingTasks ()
	{
	}

	/// <summary>
	/// Turns the beetle toward x = 0: left of the origin it turns only if facing left, otherwise
	/// only if facing right.
	/// </summary>
	void EdgeProtocol () {
		if (0f > transform.root.position.x) {
			if(myScript.theOrienter < 0) {
				myBrain.Turning();
			}
		} else {
			if(myScript.theOrienter > 0) {
				myBrain.Turning();
			}
		}
	}

	/// <summary>
	/// Finds the nearest hazard root by straight distance and turns if the beetle faces it. For
	/// example, a hazard at x=5 with the beetle at x=2 facing right (theOrienter 1) triggers a
	/// turn. An empty list does nothing.
	/// </summary>
	void HazardProtocol (List<Transform> nearHaz) {
		if(nearHaz.Count > 0) {
			float[] distFloats = new float[nearHaz.Count];
			int closestIndex = 0;
			for (int i = 0; i < nearHaz.Count; i++) {
				distFloats[i] = Vector2.Distance(nearHaz[i].position, transform.root.position);
				if(distFloats[i] < distFloats[closestIndex]) {
					closestIndex = i;
				}
			}
			if(nearHaz[closestIndex].position.x > transform.root.position.x) {
				if(myScript.theOrienter > 0) {
					myBrain.Turning();
				}
			} else {
				if(myScript.theOrienter < 0) {
					myBrain.Turning();
				}
			}
		}
	}

	void CheckPath () {
		onMiscTerr = false;
		if(checkGroundAhead) {
			Vector2 posCheck = transform.root.position;
			// Foot probe: the point one unit ahead in the facing direction and 0.75 below the
			// root.
			Collider2D[] footOverlaps = Physics2D.OverlapPointAll(new Vector2(posCheck.x + (1f * myScript.theOrienter), posCheck.y - 0.75f));
			bool cancelTurn = false;
			Collider2D[] forwardOverlaps = Physics2D.OverlapCircleAll(transform.root.position, 1f, (1 << SkullptorScript.LAYER_HAZARD) | (1 << SkullptorScript.LAYER_NONSOLID_HAZARD) | (1 << SkullptorScript.LAYER_FEELER_TROUBLE) | (1 << SkullptorScript.LAYER_ARENABOUNDS));
			// Colliders carrying WindScript are dropped, so wind zones alone never cause a turn
			// here.
			List<Collider2D> nonWindOverlaps = new List<Collider2D>();
			for (int i = 0; i < forwardOverlaps.Length; i++) {
				if(!forwardOverlaps[i].GetComponent<WindScript>()){
					nonWindOverlaps.Add(forwardOverlaps[i]);
				}
			}
			if(nonWindOverlaps.Count > 0) {
				List<Transform> nearHazards = new List<Transform>();
				bool cancelFlip = false;
				foreach (Collider2D over in nonWindOverlaps) {
					// A left or right death barrier, or a danger line the beetle stands on the
					// dangerous side of, overrides hazard avoidance: EdgeProtocol turns toward the
					// centre and scanning stops.
					if (over.gameObject.layer == SkullptorScript.LAYER_ARENABOUNDS){
						if(over.gameObject.GetComponent<InstantDeathBarrierScript>()) {
							if(over.gameObject.GetComponent<InstantDeathBarrierScript>().leftBarrier || over.gameObject.GetComponent<InstantDeathBarrierScript>().rightBarrier) {
								EdgeProtocol();
								cancelFlip = true;
								break;
							}
						} else if (over.gameObject.GetComponent<DangerlineScript>()) {
							if((over.gameObject.GetComponent<DangerlineScript>().dangerLeft && transform.position.x > over.transform.position.x) || (over.gameObject.GetComponent<DangerlineScript>().dangerRight && transform.position.x < over.transform.position.x)) {
								EdgeProtocol();
								cancelFlip = true;
								break;
							}
						}
					}
					if (cancelFlip) {
						break;
					}
					// Each hazard root is counted once, and the beetle's own colliders and arena
					// bounds are excluded.
					if(!nearHazards.Contains(over.transform.root) && over.transform.root != transform.root && over.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS && !over.transform.GetComponent<WindScript>()) {
						nearHazards.Add(over.transform.root);
					}
				}
				if(!cancelFlip) {
					HazardProtocol(nearHazards);
				}
			}
			else {
				// With no hazard nearby, the decision comes from the neighbouring tile in the
				// facing direction. cancelTurn starts false, so any branch that leaves it unset
				// ends in a turn.
				if(myScript.feetOnGround){
					if(theMap.tileMap[myScript.myLocation.currentTile.indexX + myScript.theOrienter, myScript.myLocation.currentTile.indexY].hazardType > 0) {
						// cancelTurn stays false, so Turning is called again below; that second
						// call falls inside the cooldown and has no effect.
						myBrain.Turning();
						cancelTurn = false;
					}
					else if(theMap.tileMap[myScript.myLocation.currentTile.indexX + myScript.theOrienter, myScript.myLocation.currentTile.indexY].walkable == false) {
						// A blocked tile with misc terrain at the foot probe is walked over when
						// no misc terrain lies within 1.5 units straight ahead. Otherwise, and for
						// any other blocked tile, the beetle turns.
						bool miscTerrainAhead = false;
						foreach (Collider2D colFoot in footOverlaps) {
							if(colFoot.gameObject.layer == SkullptorScript.LAYER_MISC_TERRAIN) {
								miscTerrainAhead = true;
							}
						}
						if(miscTerrainAhead) {
							onMiscTerr = true;
							if(!Physics2D.Linecast(transform.position, transform.position + new Vector3(myScript.theOrienter * 1.5f, 0, 0), 1 << SkullptorScript.LAYER_MISC_TERRAIN)) {
								cancelTurn = true;
							}
						}
					}
					else {
						cancelTurn = true;
					}
				}
				else {
					// In the air the beetle normally keeps going. It turns only in two cases:
					// nothing of the masked layers is within 0.5 units and a hazard-layer collider
					// sits at the foot probe, or something is within 0.5 units and the beetle is
					// within 2 units of either camera limit.
					cancelTurn = true;
					if(!Physics2D.OverlapCircle(transform.root.position, 0.5f, 67239954)) {
						foreach (Collider2D cols in footOverlaps) {
							if(cols.transform.gameObject.layer == SkullptorScript.LAYER_HAZARD) {
								Debug.Log("Hazard!");
								cancelTurn = false;
								break;
							}
						}
					} else if (transform.root.position.x > SkullptorScript.theSkullptor.theCamera.limitRight - 2f || transform.root.position.x < SkullptorScript.theSkullptor.theCamera.limitLeft + 2f) {
						cancelTurn = false;
					}
				}
				if(!cancelTurn) {
					myBrain.Turning();	
				}
			}
		}
		// WallCheck is skipped during the turn cooldown, since a turn requested there would be
		// ignored anyway.
		if(!myBrain.turning) {
			WallCheck();
		}
	}

	void WallCheck () {
		if(Physics2D.Linecast(transform.position, transform.position + new Vector3(myScript.theOrienter * 0.5f, 0, 0), (1 << SkullptorScript.LAYER_MISC_TERRAIN) | (1 << SkullptorScript.LAYER_WALL))) {
			myBrain.Turning();
		}
	}

	private void ClumpStuckCheck () {
		// Fires only while CheckPath reports misc terrain ahead and the transform hasn't moved
		// since the last 0.1 s check; it then pushes the root 0.1 units forward.
		if(onMiscTerr && lastPos == transform.position) {
			transform.root.position = transform.root.position + new Vector3(myBrain.myScript.theOrienter * 0.1f, 0f, 0f);
		}
		lastPos = transform.position;
	}

	/// <summary>
	/// Scans a thin box from 0.4 to 0.6 units behind and 1 unit tall on the bug layers. It turns
	/// for a non-CPU beetle, or for a hado last hit by someone other than this beetle, at most once
	/// per call.
	/// </summary>
	void WatchBack () {
		Vector2 posCheck = transform.root.position;
		Collider2D[] backOverlaps = Physics2D.OverlapAreaAll(posCheck + new Vector2((myBrain.myScript.theOrienter * -0.4f), -0.5f), posCheck + new Vector2((myBrain.myScript.theOrienter * -0.6f), 0.5f), (1 << SkullptorScript.LAYER_BUG) | (1 << SkullptorScript.LAYER_BUGSPLOSION));
		foreach (Collider2D cols in backOverlaps) {
			if(cols.transform.root.GetComponent<SteadyBeetCon>()) {
				if(!cols.transform.root.GetComponent<SteadyBeetCon>().cpuEnemy) {
					myBrain.Turning();
					break;
				}
			}
			else if(cols.transform.root.GetComponent<HadoScript>() && cols.transform.root.GetComponent<HadoScript>().lastHitter != myScript) {
				myBrain.Turning();
				break;
			}
		}
	}

	/// <summary>
	/// Acts only while off the ground and not in a flip stance.
	/// </summary>
	void CheckLandingSafe () {
		if(!myScript.feetOnGround && myScript.currentStance != SteadyBeetCon.STANCE_FLIP_DOWN && myScript.currentStance != SteadyBeetCon.STANCE_FLIP_UP) {
			// Safe ground within 10 tiles below means the beetle ends flight and drops.
			if (LandingClear(10)) {
				if(myScript.currentStance != SteadyBeetCon.STANCE_FLIP_DOWN && myScript.currentStance != SteadyBeetCon.STANCE_FLIP_UP) {
					myScript.StopFlight();
				}
			}
			else {
				// Otherwise a flyer in plain airborne stance flaps once with heading and vertical
				// input zeroed, and both are then restored so the flap doesn't change its course.
				if(myBrain.canFly && myScript.currentStance == SteadyBeetCon.STANCE_AIRBORNE) {
					float storeHeading = myBrain.heading;
					float storeVert = myScript.bodyVertInput;
					myBrain.heading = 0;
					myScript.bodyVertInput = 0;
					myScript.WingTrigger();
					myScript.wingHeld = false;
					myBrain.heading = storeHeading;
					myScript.bodyVertInput = storeVert;
				}
				// With dist 1 only the current tile is checked, and vertical input points up when
				// that tile holds no hazard.
				if(HazardClearAbove(1)) {
					myScript.bodyVertInput = 1f;
				}
				else {
					myScript.bodyVertInput = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Returns true unless one of the dist tiles from the current row upward holds a hazard; rows
	/// at or past mapHeight are skipped, and dist 0 gives true.
	/// </summary>
	public bool HazardClearAbove (int dist) {
		bool hazardFound = true;
		for (int i = 0; i < dist; i++) {
			if(myLoc.currentTile.indexY + i < theMap.mapHeight) {
				if(theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY + i].hazardHere.Count > 0) {
					hazardFound = false;
					break;
				}
			}
		}
		return hazardFound;
	}

	/// <summary>
	/// Walks down from the current tile. The first walkable or clump-holding tile without hazards
	/// gives true. A tile with hazards, stepping below row 0, or dist tiles with neither gives
	/// false. For example, current row 3 with dist 10 checks rows 3, 2, 1 and 0, then returns
	/// false.
	/// </summary>
	public bool LandingClear (int dist) {
		bool noHazardBeneath = false;
		for (int i = 0; i < dist; i++) {
			Tile thisTile = null;
			if(myLoc.currentTile.indexY - i >= 0) {
				thisTile = theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY - i];
				if(thisTile.walkable || thisTile.clumpsHere.Count > 0) {
					if(thisTile.hazardHere.Count == 0) {
						noHazardBeneath = true;
						break;
					}
				}
				if (thisTile.hazardHere.Count > 0) {
					noHazardBeneath = false;
					break;
				}
			} else {
				noHazardBeneath = false;
				break;
			}
		}
		return noHazardBeneath;
	}

	/// <summary>
	/// Waits a random 0.01–0.1 s, then picks Attack(0,0) or Attack(1,0) with even odds, since the
	/// integer Random.Range excludes 2. attackCooling is set at once, so MyAttack stays blocked
	/// during the delay.
	/// </summary>
	public IEnumerator DeflectHado () {
		Debug.Log("Deflect hado");
		attackCooling = true;
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.1f));
		int hadoDecider = UnityEngine.Random.Range(0, 2);
		if(hadoDecider == 1) {
			myBrain.myScript.Attack(0, 0);
		}
		else if(hadoDecider == 0) {
			myBrain.myScript.Attack(1, 0);
		}
		StartCoroutine(AttackCooler());
	}

	/// <summary>
	/// Default attack: the same coin flip, allowed only while standing and not cooling. The
	/// collider is passed through for overrides.
	/// </summary>
	public virtual void MyAttack(Collider2D col) {
		if(myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING && !attackCooling) {
			int hadoDecider = UnityEngine.Random.Range(0, 2);
			if(hadoDecider == 1) {
				myBrain.myScript.Attack(0, 0);
			}
			else if(hadoDecider == 0) {
				myBrain.myScript.Attack(1, 0);
			}
			StartCoroutine(AttackCooler());
		}
	}

	/// <summary>
	/// Holds attackCooling true for cooldownTime, which is 0.25 s unless set otherwise.
	/// </summary>
	public IEnumerator AttackCooler () {
		attackCooling = true;
		yield return new WaitForSeconds(cooldownTime);
		attackCooling = false;
	}

}
