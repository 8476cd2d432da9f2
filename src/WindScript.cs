/*
 * A wind zone over a box collider that pushes rigidbodies along windDirection while blowing, with
 * optional on/off cycling. Awake works out the source edge the wind blows from, plus the rotation
 * and offset for gust graphics. Every 0.1 seconds while blowing, it spawns one to three gust
 * graphics at random points; each is drawn where terrain first blocks the line from the source, or
 * else at the point itself. Bodies inside the trigger receive force each physics step unless
 * another object's terrain lies between the source edge and them. Bug-layer bodies also carry a
 * blob graphic until they are no longer in the wind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindScript : MonoBehaviour {
	#region Variables
	#region Wind Config
	public Vector2 windDirection;
	public float windStrength = 20f;
	public Vector2 windSource = Vector2.zero;
	#endregion

	#region Wind States
	public bool vertWind;
	public bool blowing = true;
	#endregion

	#region Wind Targets
	private List<Rigidbody2D> beingBlown;
	public BoxCollider2D windArea;

	#region Wind Graphics
	public GameObject woMine;
	public GameObject windHitObject;
	public GameObject beetBlobject;
	private float windicatorRotation;
	#endregion

	#region Wind Values
	Vector2 windspawnOffset;
	private float blownDuration = 0.5f;
	private int terrainLayermask;
	/// <summary>
	/// Each layer number is turned into a single-bit mask so the masks can be combined for
	/// raycasts.
	/// </summary>
	private int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND;
	private int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL;
	private int hazardLayerCheck = 1 << SkullptorScript.LAYER_HAZARD;
	public float onDuration;
	public float offDuration;
	#endregion
	#endregion
	#endregion

	#region Methods

	#region Core
	void Awake() {
		windArea = GetComponent<BoxCollider2D>();
		terrainLayermask = groundLayerCheck | wallLayerCheck | hazardLayerCheck | (1 << SkullptorScript.LAYER_MISC_TERRAIN);
		beingBlown = new List<Rigidbody2D>();
		windspawnOffset = Vector2.zero;
		// Any nonzero y makes the wind vertical, even if x is also nonzero.
		if (windDirection.y != 0) {
			vertWind = true;
		}
		if (vertWind) {
			// For upward wind the source is the bottom edge of the area; for example, an area
			// centred at y = 5 with half-height 3 gives a source at y = 2, and gust sprites are
			// shifted down by their own half-width.
			if (windDirection.y > 0) {
				windicatorRotation = 270;
				windspawnOffset = new Vector2(0, -woMine.GetComponent<Renderer>().bounds.extents.x);
				windSource = new Vector2(transform.position.x, transform.position.y - windArea.bounds.extents.y);
			}
            else {
				windicatorRotation = 90;
				windspawnOffset = new Vector2(0, woMine.GetComponent<Renderer>().bounds.extents.x);
				windSource = new Vector2(transform.position.x, transform.position.y + windArea.bounds.extents.y);
			}
		}
        else {
			// Rightward wind comes from the left edge with a rotation of 180; any other horizontal
			// case, including a zero direction, uses the right edge with a rotation of 0.
			if (windDirection.x > 0) {
				windicatorRotation = 180;
				windspawnOffset = new Vector2(-woMine.GetComponent<Renderer>().bounds.extents.x, 0);
				windSource = new Vector2(transform.position.x - windArea.bounds.extents.x, transform.position.y);
			} else {
				windicatorRotation = 0;
				windspawnOffset = new Vector2(woMine.GetComponent<Renderer>().bounds.extents.x, 0);
				windSource = new Vector2(transform.position.x + windArea.bounds.extents.x, transform.position.y);
			}
		}
		InvokeRepeating("WindBlowing", 0.1f, 0.1f);
		// Cycling only runs when offDuration is positive; otherwise blowing keeps its initial
		// value.
		if (offDuration > 0) {
			StartCoroutine(WindFluctuator());
		}
	}
	#endregion

	#region Graphics
	void WindBlowing() {
		if (blowing) {
			int gustCount = Random.Range(1, 4);
			while (gustCount > 0) {
				// The int casts truncate toward zero, so gust points land on whole-unit
				// coordinates; for example, 3.7 becomes 3 and -2.4 becomes -2.
				Windicator(new Vector2((int)Random.Range(transform.position.x - windArea.bounds.extents.x, transform.position.x + windArea.bounds.extents.x), (int)Random.Range(transform.position.y - windArea.bounds.extents.y, transform.position.y + windArea.bounds.extents.y)));
				gustCount--;
			}
		}
	}
    IEnumerator WindFluctuator() {
        blowing = true;
        yield return new WaitForSeconds(onDuration);
        blowing = false;
        yield return new WaitForSeconds(offDuration);
        // The coroutine restarts itself, so the on-then-off cycle repeats for as long as the
        // object exists.
        StartCoroutine(WindFluctuator());
    }
    void Windicator(Vector2 windDest) {
		Vector2 windStart = Vector2.zero;
		// The start is projected onto the source edge along the wind axis, so the ray runs
		// parallel to the wind toward the gust point.
		if (vertWind) {
			windStart = new Vector2(windDest.x, windSource.y);
        } else {
			windStart = new Vector2(windSource.x, windDest.y);
		}
		float findDist = Vector2.Distance(windDest, windStart);
		// Physics2D.RaycastAll returns hits in order of increasing distance, so index 0 is the
		// nearest obstruction.
		RaycastHit2D[] foundHits = Physics2D.RaycastAll(windStart, windDirection, findDist, terrainLayermask);
		if (foundHits.Length > 0) {
			StartCoroutine(SpawnWindhit(foundHits[0].point, foundHits[0].collider.transform));
        } else {
			Instantiate(woMine, windDest + windspawnOffset, Quaternion.AngleAxis(windicatorRotation, new Vector3(0, 0, 1)));
        }
	}
	IEnumerator SpawnWindhit(Vector3 windHitPoint, Transform windHitee) {
		GameObject newWindHit = Instantiate(windHitObject, windHitPoint, Quaternion.AngleAxis(windicatorRotation, new Vector3(0, 0, 1)));
		// The hit graphic is parented to the struck object so it moves with it, and it is
		// destroyed after blownDuration (0.5 s).
		newWindHit.transform.parent = windHitee;
		if (windHitee.GetComponent<SteadyBeetCon>()) {
			newWindHit.AddComponent<NonRotChildScript>();
		}
		yield return new WaitForSeconds(blownDuration);
		Destroy(newWindHit);
	}

	/// <summary>
	/// The blob is rotated to match the wind and parented to the beetle; only horizontal wind adds
	/// NonRotChildScript, with reverseX set for rightward wind (rotation 180).
	/// </summary>
	GameObject SpawnBeetleBlobject(GameObject beetleBlobbed) {
		GameObject theBlob = Instantiate(beetBlobject, beetleBlobbed.transform.position, Quaternion.AngleAxis(windicatorRotation, new Vector3(0, 0, 1)));
		theBlob.transform.parent = beetleBlobbed.transform;
		if (!vertWind) {
			theBlob.AddComponent<NonRotChildScript>();
			if (windicatorRotation == 180) {
				theBlob.GetComponent<NonRotChildScript>().reverseX = true;
            }
		}
		return theBlob;
	}
	#endregion

	#region Mechanics
	/// <summary>
	/// Runs on each physics step for every collider in the trigger; a body with several colliders
	/// starts a BlowAway for each one, so it receives the force more than once per step.
	/// </summary>
	void OnTriggerStay2D(Collider2D col) {
		if (col.transform.root.GetComponent<Rigidbody2D>()) {
			Vector2 windStart = Vector2.zero;
			if (vertWind) {
				windStart = new Vector2(col.transform.position.x, windSource.y);
			} else {
				windStart = new Vector2(windSource.x, col.transform.position.y);
			}
			float windDist = Vector2.Distance(windStart, col.transform.position);
			RaycastHit2D[] foundHits = Physics2D.RaycastAll(windStart, windDirection, windDist, terrainLayermask);
			bool wallFound = false;
			foreach (RaycastHit2D hitPoint in foundHits) {
				// Hits on the body's own colliders are skipped, so a body never shields itself
				// from the wind.
				if (hitPoint.transform.root != col.transform.root) {
					wallFound = true;
					break;
				} 
			}
			if (!wallFound) {
				// The beingBlown list keeps each body to a single tracking coroutine, while force
				// is still applied on every step.
				if (!beingBlown.Contains(col.transform.root.GetComponent<Rigidbody2D>())) {
					StartCoroutine(BeingBlown(col.transform.root.GetComponent<Rigidbody2D>()));
				}
				StartCoroutine(BlowAway(windStart, col.transform.root.GetComponent<Rigidbody2D>()));
            }
		}
	}

	IEnumerator BeingBlown(Rigidbody2D wasBlown) {
		// Only bug-layer bodies are tracked, and only while blowing; other bodies return at once
		// and are never added to the list.
		if (wasBlown.gameObject.layer == SkullptorScript.LAYER_BUG && blowing) {
			beingBlown.Add(wasBlown);
			GameObject theBeetBlob = SpawnBeetleBlobject(wasBlown.gameObject);
			bool beetInWind = true;
			while (beetInWind && wasBlown != null) {
				bool hitWind = false;

				// Each frame this checks whether the body's position still lies inside a collider
				// whose root is this wind object.
				Collider2D[] triggerHits = Physics2D.OverlapPointAll(wasBlown.position);
				foreach (Collider2D checkCol in triggerHits) {
					if (checkCol.transform.root == transform) {
						hitWind = true;
						break;
					}
				}
				Vector2 windStart = Vector2.zero;
				if (vertWind) {
					windStart = new Vector2(wasBlown.transform.position.x, windSource.y);
				} else {
					windStart = new Vector2(windSource.x, wasBlown.transform.position.y);
				}
				float windDist = Vector2.Distance(windStart, wasBlown.transform.position);
				RaycastHit2D[] foundHits = Physics2D.RaycastAll(windStart, windDirection, windDist, terrainLayermask);
				bool wallFound = false;
				foreach (RaycastHit2D hitPoint in foundHits) {
					if (hitPoint.transform.root != wasBlown.transform.root) {
						wallFound = true;
						break;
					}
				}
				// Tracking ends when the body leaves the area, terrain shields it, the wind stops,
				// or the body is destroyed; the blob is then removed.
				if (hitWind && !wallFound && blowing) {
					beetInWind = true;
				} else {
					beetInWind = false;
				}
				yield return null;
			}
			beingBlown.Remove(wasBlown);
			Destroy(theBeetBlob);
		}
	}

	IEnumerator BlowAway(Vector2 windPoint, Rigidbody2D theBlown) {
		// Force is applied after the next fixed update, so blowing and the body are checked again,
		// since either may have changed by then.
		yield return new WaitForFixedUpdate();
		if (blowing) {
			if (theBlown != null) {
				Debug.DrawLine(windPoint, theBlown.transform.position);
				// The force is windDirection scaled by windStrength and is not normalized; for
				// example, (1, 0) at strength 20 pushes with (20, 0), and (2, 0) would double it.
				theBlown.AddForce(windDirection * windStrength);
			}
		}
	}
	#endregion
	#endregion
}
