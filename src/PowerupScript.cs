/*
 * Drives one collectible powerup from spawn to pickup or expiry. WaitInit holds everything until
 * whoever spawned it sets init. Then it picks the animation and particle colours from type, starts
 * drifting and boundary checks, and, outside frenzy and arena matches, starts the Expire
 * countdown. PosCheck runs every 0.1 seconds: it pushes the body back from the camera limits and
 * away from nearby hazards, and lets a dead arena player steer their own reviver. OnTriggerStay2D
 * gives the effect to the touching beetle and destroys the powerup; a refused pickup clears
 * triggered so a later frame can try again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerupScript : MonoBehaviour {

	public bool stationary;
	public Vector2 drection;
	/// <summary>
	/// Must be set to true by the spawner; until then WaitInit keeps waiting and the powerup has no
	/// visuals, movement or expiry.
	/// </summary>
	public bool init;

	/// <summary>
	/// Seconds until Expire destroys the powerup; blinking starts at 70% of this.
	/// </summary>
	private float lifespan = 20.0f;

	/// <summary>
	/// Force added on each axis where the powerup is within 2 units of a camera limit.
	/// </summary>
	private float correctForce = 10.0f;

	private float blinkSpeed = 0.4f;

	public int type;
	public const int PUP_NULL = 0;
	public const int PUP_REVIVER = 1;
	public const int PUP_ROCK = 2;
	public const int PUP_FEATHER = 3;
	public const int PUP_CLONE = 4;
	public const int PUP_FIRESTORM = 5;
	public const int PUP_FORCEBOMB = 6;
	public const int PUP_BLASTER = 7;
	public const int PUP_BARRIER = 8;
	public const int PUP_HOTBLOOD = 9;

	/// <summary>
	/// 1-based number of the player a reviver brings back; PosCheck skips steering when it is 0.
	/// </summary>
	public int revivlPlayer;

	/// <summary>
	/// Stops a pickup from being applied twice while the overlap lasts; reset whenever a pickup is
	/// refused.
	/// </summary>
	private bool triggered;

	private Rigidbody2D myBody;
	
	// Use this for initialization
	void Awake () {
		myBody = GetComponent<Rigidbody2D> ();
		StartCoroutine (WaitInit ());
	}

	IEnumerator WaitInit(){
		while (!init) {
			yield return null;
		}
		GetComponent<Animator> ().SetInteger ("Type", type);
		if (type == PUP_ROCK) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {new Color (0.51372550f, 0.38431373f, 0.19607843f),new Color (0.12549019f, 0.30588235f, 0.12549019f),new Color (0.43921568f, 0.40784313f, 0.36078431f) };
		} else if (type == PUP_FEATHER) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {new Color (0.43921568f, 1.00000000f, 0.94117647f), new Color (0.92549020f, 0.90588235f, 0.60000000f), new Color (0.94117647f, 0.85490196f, 0.94117647f) };
		} else if (type == PUP_CLONE) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {Color.green, Color.red, Color.magenta };
		} else if (type == PUP_FIRESTORM) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {Color.red, Color.yellow, new Color(1.00000000f, 0.54117647f, 0.00000000f) };
		} else if (type == PUP_FORCEBOMB) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {Color.white, Color.grey, Color.red };
		} else if (type == PUP_BLASTER) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {new Color (0.65490196f, 0.40000000f, 0.07058824f), Color.green, Color.red };
		} else if (type == PUP_HOTBLOOD) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {Color.magenta, Color.red, Color.yellow };
		} else if (type == PUP_BARRIER) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {Color.cyan, Color.gray, Color.magenta };
		} else if (type == PUP_REVIVER && SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) {
			GetComponent<BitsDancerScript> ().bitColors = new Color[] {Color.blue, Color.red, Color.yellow, Color.magenta };
		}

		if (!stationary) {
			GetComponent<WaftScript> ().enabled = true;
			// Re-applies the drection force every half second, starting at once.
			InvokeRepeating ("PupMovement", 0.0f, 0.5f);
		}

		GetComponent<BitsDancerScript> ().enabled = true;
		InvokeRepeating ("PosCheck", 0.0f, 0.1f);

		// Frenzy and arena powerups never expire on their own.
		if (SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_FRENZY && SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_ARENA) {
			StartCoroutine (Expire ());
		}
	}

	void PosCheck(){
		Vector2 forcePush = Vector2.zero;

		// An arena reviver is steered by its dead player, and removes itself if that player
		// already has a brain again.
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA && type == PUP_REVIVER && revivlPlayer > 0) {
			if (SkullptorScript.theSkullptor.pBrain [revivlPlayer - 1] != null) {
				Debug.Log ("Live bug");
				Destroy (gameObject);
			} else {
				// The dead player's body stick gives the push, with vertical input doubled, so
				// full right plus full up gives (1, 2).
				forcePush = new Vector2 (Rewired.ReInput.players.GetPlayer (revivlPlayer - 1).GetAxis (SkullptorScript.ACTION_FIGHT_BODYHORZ), Rewired.ReInput.players.GetPlayer (revivlPlayer - 1).GetAxis (SkullptorScript.ACTION_FIGHT_BODYVERT) * 2.0f);
			}
		}

		if (transform.position.x < SkullptorScript.theSkullptor.theCamera.limitLeft + 2.0f) {
			forcePush += new Vector2 (correctForce, 0.0f);
		} else if (transform.position.x > SkullptorScript.theSkullptor.theCamera.limitRight - 2.0f) {
			forcePush += new Vector2 (-correctForce, 0.0f);
		}
		if (transform.position.y < SkullptorScript.theSkullptor.theCamera.limitDown + 2.0f) {
			forcePush += new Vector2 (0.0f, correctForce);
		} else if (transform.position.y > SkullptorScript.theSkullptor.theCamera.limitUp - 2.0f) {
			forcePush += new Vector2 (0.0f, -correctForce);
		}

		// Only a nearly stopped powerup (speed under about 0.32) is nudged off hazards. The push
		// runs from the first hit hazard's root to the powerup, so it is stronger the farther
		// off-centre the powerup sits, up to the 2-unit radius.
		if (myBody.velocity.sqrMagnitude < 0.1f) {
			Collider2D[] theCol = Physics2D.OverlapCircleAll (transform.position, 2.0f, (1 << SkullptorScript.LAYER_HAZARD) | (1 << SkullptorScript.LAYER_NONSOLID_HAZARD));
			if (theCol.Length != 0) {
				forcePush += ((Vector2)transform.position - (Vector2)theCol[0].transform.root.position);
			}
		}

		myBody.AddForce (forcePush);
	}

	void PupMovement(){
		myBody.AddForce (drection);
	}

	void OnTriggerStay2D(Collider2D col){
		if (!triggered) {
			SteadyBeetCon bCon = col.transform.root.GetComponent<SteadyBeetCon> ();
			if (bCon != null) {
				triggered = true;
				if (type == PUP_REVIVER) {
					// Arena revival needs a non-ultra match and the tied player still dead. Any
					// player beetle with a positive playerNumber can collect it, which respawns
					// that player at this transform.
					if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA && !SkullptorScript.theSkullptor.ultraMode && SkullptorScript.theSkullptor.pBrain [revivlPlayer - 1] == null) {
						if (bCon.playerNumber > 0) {
							SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxPupGot);
							SkullptorScript.theSkullptor.livingPlayers += 1;
							SkullptorScript.theSkullptor.MidfightSpawn (revivlPlayer, 0, transform);
						} else {
							triggered = false;
						}
					} else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY && bCon.playerNumber > 0) {
						// The frenzy reviver sums damage over living active players and collects
						// the dead ones. It is used up only if there is damage to heal or someone
						// to revive; then it clears status and heals every living beetle and
						// respawns each dead one.
						float totalDamage = 0.0f;
						int deadCount = 0;
						List<int> deadPlayers = new List<int> ();
						for (int i = 0; i < 4; i++) {
							if (SkullptorScript.theSkullptor.pActive [i]) {
								if (SkullptorScript.theSkullptor.pBrain [i] == null) {
									deadCount++;
									deadPlayers.Add (i + 1);
								} else {
									totalDamage += SkullptorScript.theSkullptor.pBrain [i].currentDamage;
								}
							}
						}
						if (totalDamage > 0 || deadCount > 0) {
							SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxPupGot);
							for (int i = 0; i < 4; i++) {
								if (SkullptorScript.theSkullptor.pBrain [i] != null) {
									SkullptorScript.theSkullptor.pBrain [i].ClearAllStatus ();
									SkullptorScript.theSkullptor.pBrain [i].ScoreHealer ();
								}
							}
							foreach (int i in deadPlayers) {
								SkullptorScript.theSkullptor.livingPlayers += 1;
								// deadPlayers holds 1-based numbers, so fixedSpawn[i] is one slot
								// past the dead player's index and matchScore uses i + 1.
								SkullptorScript.theSkullptor.MidfightSpawn (i, SkullptorScript.theSkullptor.matchScore [i + 1], SkullptorScript.theSkullptor.fixedSpawn [i]);
							}
						} else {
							triggered = false;
						}
					} else {
						triggered = false;
					}
				} else if (bCon.playerNumber > 0 && bCon.currentPup == PUP_NULL && !bCon.amDead && !bCon.clone) {
					// Existing status effects are cleared before the new powerup's effect is
					// applied.
					bCon.ClearAllStatus ();
					triggered = true;
					SkullptorScript.theSkullptor.PlaySound (SkullptorScript.theSkullptor.sfxPupGot);
					if (type == PUP_ROCK) {
						bCon.PupRock ();
					} else if (type == PUP_FEATHER) {
						bCon.PupFeather ();
					} else if (type == PUP_CLONE) {
						bCon.PupClone ();
					} else if (type == PUP_FIRESTORM) {
						bCon.PupFirestorm ();
					} else if (type == PUP_FORCEBOMB) {
						bCon.PupForceBomb ();
					} else if (type == PUP_BLASTER) {
						bCon.PupBlaster ();
					} else if (type == PUP_BARRIER) {
						bCon.PupBarrier ();
					} else if (type == PUP_HOTBLOOD) {
						bCon.PupHotBlood ();
					}
				} else {
					triggered = false;
				}
				if (triggered) {
					Used ();
				}
			}
		}
	}

	void Used(){
		Destroy (gameObject);
	}

	/// <summary>
	/// Shows the sprite for blinkSpeed seconds, hides it for blinkSpeed seconds, then restarts
	/// itself. blinkSpeed is re-read every cycle, so Expire can speed it up, and it keeps going
	/// until the object is destroyed.
	/// </summary>
	IEnumerator Blink(){
		float timer = 0.0f;
		GetComponent<SpriteRenderer> ().enabled = true;
		while (timer<blinkSpeed) {
			timer += Time.deltaTime;
			yield return null;
		}
		GetComponent<SpriteRenderer> ().enabled = false;
		timer = 0.0f;
		while (timer<blinkSpeed) {
			timer += Time.deltaTime;
			yield return null;
		}
		StartCoroutine (Blink ());
	}

	/// <summary>
	/// With lifespan 20 and blinkSpeed starting at 0.4, the powerup stays steady until 14 s. It
	/// then blinks at 0.4 s until 16 s, at 0.2 s until 18 s, and at 0.05 s until it is destroyed at
	/// 20 s.
	/// </summary>
	IEnumerator Expire(){
		float timer = 0.0f;
		while (timer<lifespan*0.7f) {
			timer += Time.deltaTime;
			yield return null;
		}
		StartCoroutine (Blink());
		while (timer<lifespan*0.8f) {
			timer += Time.deltaTime;
			yield return null;
		}
		blinkSpeed *= 0.5f;
		while (timer<lifespan*0.9f) {
			timer += Time.deltaTime;
			yield return null;
		}
		blinkSpeed *= 0.25f;
		while (timer<lifespan) {
			timer += Time.deltaTime;
			yield return null;
		}
		Destroy (transform.gameObject);
	}
}
