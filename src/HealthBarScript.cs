using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Per-player health bar: shows health, the join prompt, score heads and the live or dead state,
/// and finds the beetle that belongs to its player number.
/// </summary>
public class HealthBarScript : MonoBehaviour
{
	private float barHealthPercent = 1f; // state of health since last hit
	private float prevHealth = 1f; // set for once underneath
	private float transHealth; // value sent to the display health animation value
	public Animator healthAnim; // the flare/bar animation handler
	private SpriteRenderer myRend; // this instrument's border and whatnot boy
	public SpriteRenderer joinRend; // jooooin
	public SpriteRenderer pNumIconRend; // my lovely number icon
	public SpriteRenderer[] scoreHeads = new SpriteRenderer[10]; // monky score display
	private bool playerDead;
	public bool playerDanger;
	public SteadyBeetCon bossScript; // the beetle bug
	private bool partyDisabled = false; // enabling rejoins
	private bool findingPlayer = false; // locate's player
	public bool bossBar; // am I the champ?
	public GameObject bossBuilder; // boss constructed goes here as input
	public int myPlayerNumber; // What's my number again?
	public UnboundScoreCounterScript ubScoreCounter; // for flies 
	private bool whiteHead = true;
	private int betectLayermask;
	public bool displayActive = false; // Am I controlled?
	private bool joining = false; // switching bot to player, to stop to control coroutine

	void Awake()
	{
		// In match type 8 nothing is set up here, and myRend stays unset.
		if (SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_OPEN) 
		{
			myRend = GetComponent<SpriteRenderer>();

			if (bossBar == true) // if you doth set the champ here
			{
				bossBuilder.GetComponent<BeetleBuilder>().bossHealthBar = this;
			} 
			else // for the norm
			{
				// Player numbers start at 1, while the shared arrays start at 0.
				SkullptorScript.theSkullptor.pStatus[myPlayerNumber - 1] = this; // add my data to the skullptor's master list.


				if (!SkullptorScript.theSkullptor.sceneIsMenu) // if transitioning to a new scene..
				{
					if (SkullptorScript.theSkullptor.pDead[myPlayerNumber - 1]) // if I was already set as dead
					{
						displayActive = true; // jucy bar active
						myRend.color = new Color (myRend.color.r, myRend.color.g, myRend.color.b, 1f); // fully visable
						Color thatColor = healthAnim.GetComponent<SpriteRenderer> ().color; // Take the color of the bar and throw it up on the screen, as well as the flare.
						healthAnim.GetComponent<SpriteRenderer> ().color = new Color (thatColor.r, thatColor.g, thatColor.b, 1f);
						myRend.color = SkullptorScript.theSkullptor.colorList [SkullptorScript.theSkullptor.pColor [myPlayerNumber - 1]][0]; // It's colorful time usin the list index of my player color.
						pNumIconRend.color = SkullptorScript.theSkullptor.colorList [SkullptorScript.theSkullptor.pColor [myPlayerNumber - 1]] [0];
						myRend.enabled = true; // I have been activated.
						pNumIconRend.enabled = true;
						healthAnim.GetComponent<SpriteRenderer>().enabled = true;
						UpdateMatchScore (); // update any scores.
						PlayerDead (); // I certainly am dead.
					} 
					else // I was green all along 
					{
						if (SkullptorScript.theSkullptor.pActive[myPlayerNumber - 1] && SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_TUTORIAL)
						{
							// Player 1 always qualifies, even with no joystick.
							if (Rewired.ReInput.players.Players[myPlayerNumber - 1].controllers.joystickCount > 0 || myPlayerNumber == 1)
							{
								StartCoroutine(FindPlayer()); // in search of your lost beetle.
								myRend.enabled = SkullptorScript.theSkullptor.pActive [myPlayerNumber - 1]; // only if you were active.
							}
						}

                        // Started by name so it can be stopped by name; it waits for the beetles
                        // before deciding whether to show the bar.
                        StartCoroutine("WaitToEnable");

                        if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_TUTORIAL)
						{
							if (SceneManager.GetActiveScene ().buildIndex != SkullptorScript.SCENE_MP_SCORE) // unless in the player selector
							{
								// Toggles the prompt every 1.25 s, starting 1.25 s after Awake.
								InvokeRepeating("BlinkJoin", 1.25f, 1.25f); // for joining, if you were deactivated before the transition
							}
						}
					}
				} 
			}
		}
	}

    IEnumerator WaitToEnable()
    {
        while (SkullptorScript.theSkullptor.beetlesGenerated == false)
        {
            yield return null;
        }

        // The display is never turned on automatically in scenes 25, 1 or 5.
        if (SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_MP_SCORE)
        {
            if (SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_GAMELOADER)
            {
                if (SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_OPTIONS && SkullptorScript.theSkullptor.pActive[myPlayerNumber - 1])
                {
                    ActivateDisplay();
                }
            }
        }
    }


	public void ActivateDisplay() // full transparancy
	{
		displayActive = true;
		myRend.color = new Color (myRend.color.r, myRend.color.g, myRend.color.b, 1f);
		Color thatColor = healthAnim.GetComponent<SpriteRenderer> ().color;
		healthAnim.GetComponent<SpriteRenderer> ().color = new Color (thatColor.r, thatColor.g, thatColor.b, 1f);
		myRend.color = SkullptorScript.theSkullptor.colorList[SkullptorScript.theSkullptor.pColor[myPlayerNumber - 1]][0]; // It's colorful time.
		pNumIconRend.color = SkullptorScript.theSkullptor.colorList [SkullptorScript.theSkullptor.pColor [myPlayerNumber - 1]] [0];
		myRend.enabled = true;
		pNumIconRend.enabled = true;
		healthAnim.GetComponent<SpriteRenderer>().enabled = true;
		UpdateMatchScore();
	}

	public void DeactivateDisplay() // remove from drawing and updaters
	{
		displayActive = false;
		myRend.enabled = false; // I have been deactivated.
		pNumIconRend.enabled = false;
		healthAnim.GetComponent<SpriteRenderer>().enabled = false;
		ubScoreCounter.DeactivateDigits();
		UpdateMatchScore();
	}
		
	void BlinkJoin() // for joining
	{
		if (SkullptorScript.theSkullptor.pHuman[myPlayerNumber - 1]) // if you're controlled already drop the joiner thing.
		{	
			myRend.color = new Color (myRend.color.r, myRend.color.g, myRend.color.b, 1f);
			Color thatColor = healthAnim.GetComponent<SpriteRenderer> ().color;
			healthAnim.GetComponent<SpriteRenderer> ().color = new Color (thatColor.r, thatColor.g, thatColor.b, 1f);
		} 
		else // you arent being controlled
		{
			myRend.color = new Color (myRend.color.r, myRend.color.g, myRend.color.b, 0.25f);
			Color thatColor = healthAnim.GetComponent<SpriteRenderer> ().color;
			healthAnim.GetComponent<SpriteRenderer> ().color = new Color (thatColor.r, thatColor.g, thatColor.b, 0.25f);
		}

		// While JoiningFollowthrough runs, the blink leaves joinRend alone so the join animation
		// can finish.
		if (!joining)
		{
			if (!SkullptorScript.theSkullptor.pHuman[myPlayerNumber - 1]) // and your not controlled curre'ntly. You is BOT.
			{
				// && binds tighter than ||, so this reads (active and match type 2) or (match type
				// 1 and (a joystick or player 1)).
				if (SkullptorScript.theSkullptor.pActive[myPlayerNumber - 1] && SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY || 
					SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_TUTORIAL && 
					(Rewired.ReInput.players.Players[myPlayerNumber - 1].controllers.joystickCount > 0 || 
						myPlayerNumber == 1)) // if you are active and on team joiner
				{
					joinRend.enabled = !joinRend.enabled; // "Select to join!"
				}
				else
				{
					joinRend.enabled = false; // no drawing for you.
				}
			}
			else
			{
				joinRend.enabled = false; // no drawing for you.
			}
		}
	}

	/// <summary>
	/// Restarting the coroutine by name gives a new full 0.25 s window when it is called again.
	/// </summary>
	public void Joining() // for any given action where there is a need to reset the joiner indicator at the center of the health bar. This can preempt
		// the repeating BlinkJoin invoke while running. Can't check playerhuman status here because the lazy updates:
		// so, only call this when you have changed from not being human, to human intentionally.
	{
		StopCoroutine ("JoiningFollowthrough");
		StartCoroutine ("JoiningFollowthrough");
	}

	IEnumerator JoiningFollowthrough()
	{
		joining = true;
		joinRend.GetComponent<Animator> ().SetBool ("Joined", true);
		joinRend.enabled = true;
		yield return new WaitForSeconds (0.25f); // give the animation a sec to rock a hard
		joining = false; // rebooting invokes
	}

	public void Dropout() // for any given action where there is a need to reset the joiner indicator at the center of the health bar.
	{
		joinRend.GetComponent<Animator> ().SetBool ("Joined", false);
	}

	IEnumerator FindPlayer() // for beetles who Skullptor decides shouldn't be in the scene anymore. Handles scene transitions, so don't yield to this
		// in a given invoker
	{
		findingPlayer = true; // don't activate me twice
		// Waits each frame until the shared list holds a beetle for this player.
		while (SkullptorScript.theSkullptor.pBrain[myPlayerNumber - 1] == null) // as long as I don't have someone I'm supposed to work with..
		{
			yield return null;
		}

		bossScript = SkullptorScript.theSkullptor.pBrain[myPlayerNumber - 1]; // original beetle here is found in the master list
		bossScript.myHealthBar = this; // my health bar is found
		SkullptorScript.theSkullptor.UpdateMatchScore (myPlayerNumber, 0); // update the score thingy with the yellow thing to new players
		myRend.enabled = SkullptorScript.theSkullptor.pActive[myPlayerNumber - 1]; // and the beetle bar when they are in the game
		// This forces the bar on no matter what pActive says; the line after it then sets it back
		// to pActive.
		myRend.enabled = true;
		healthAnim.GetComponent<SpriteRenderer> ().enabled = true; // turn back on, dead or not.
		PlayerAlive();
		myRend.enabled = SkullptorScript.theSkullptor.pActive[myPlayerNumber - 1];
		findingPlayer = false;
	}

	void PointCountOn() // for making points visible
	{
		int pointCap = 1;
		bool redEnabled = false;
		bool oneColor = false;

		// Types 3 and 4 use the match cap, type 2 uses 3 and type 1 uses 0, except scenes 92, 94,
		// 100 (3) and 103 (1). Types 5 and 6 switch to the digit counter.
		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_KILLCOUNT || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_SURVIVAL) // if matchpoint modes are selected
		{
			if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_SURVIVAL) // 2 TEAM mode
			{
				oneColor = true; // available 10
			}

			pointCap = SkullptorScript.theSkullptor.mpMatchCap; // "First to "
		} 
		else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY) // Joiner mode
		{
			pointCap = 3; // "Last Dragon"
		} 
		else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_TUTORIAL) // single player modes (or 2 Player couch Co-Op )
		{
			pointCap = 0; // no points!

			if (SceneManager.GetActiveScene().buildIndex == SkullptorScript.SCENE_TUTORIAL_08 || SceneManager.GetActiveScene().buildIndex == SkullptorScript.SCENE_TUTORIAL_10 || SceneManager.GetActiveScene().buildIndex == SkullptorScript.SCENE_TUTORIAL_13) // For nests of score
			{
				pointCap = 3;
			}
            else if (SceneManager.GetActiveScene().buildIndex == SkullptorScript.SCENE_TUTORIAL_16) // For the Titan Battle
            {
				redEnabled = true;
				oneColor = true;
				pointCap = 1;
            }
        }
		else if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) // Dig/Dive Mode
		{
			redEnabled = true; // for numbers that are higher than the cap
			oneColor = true;
			pointCap = 1; // right, well these pointer heads are now for stars...
		}

		// whiteHead must be set before the loop, because ActivateScoreHead reads it.
		whiteHead = !oneColor; // change the heads to reflect many players

		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY) // if dig mode, totally different display for this class.
		{
			for (int i = 0; i < 10; i++)
			{
				TurnOffHead (scoreHeads[i]); // turn off all the display points.
			}

			ubScoreCounter.ActivateDigits(); // activate the digit counter here instead.
		}
		else // Normal Points Mode.
		{
			// Lit heads come first, up to the score, then dim heads up to the cap, then the rest
			// are off. A score of 2 with a cap of 5 gives 2 lit, 3 dim and 5 off.
			for (int i = 0; i < 10; i++) // hard max is 10 points, undoable.
			{
				if (i == 0 && redEnabled) // if this is a mode where the 1st one is colorful and the rest are for a "Switchover" mode, like 2 team mode,..
				{
					if (SkullptorScript.theSkullptor.pBrain[myPlayerNumber - 1] == null && playerDead) // and you are dead...
					{
						DimScoreHead(scoreHeads[i]); // FADDEE
					}
					else // playah alive mmkay?
					{
						ActivateScoreHead(scoreHeads[i]); // Bright colors clueless
					}
				}
				else if (i + 1 <= SkullptorScript.theSkullptor.matchScore[myPlayerNumber]) // after the first one in other modes, turn on the score heads based on health and score.
				{
					ActivateScoreHead(scoreHeads[i]);
				}
				else if (i + 1 <= pointCap) // dim heads only if the match has a limit of that number
				{
					DimScoreHead(scoreHeads[i]);
				}
				else // turn off all the jiggers
				{
					TurnOffHead(scoreHeads[i]);
				}
			}
		}
	}

	void PointCountOff() // for making points vanish
	{
		for (int i = 0; i < 10; i++) 
		{
			scoreHeads [i].enabled = false; // boomsplat
		}
	}

	void ActivateScoreHead(SpriteRenderer head)
	{
		head.enabled = true;
		if (whiteHead)
		{
			head.color = Color.white;
		} 
		else
		{
			head.color = SkullptorScript.theSkullptor.colorList[SkullptorScript.theSkullptor.pColor[myPlayerNumber - 1]][0];
		}
	}

	void DimScoreHead(SpriteRenderer head)
	{
		head.enabled = true;
		head.color = new Color (0.2f, 0.2f, 0.2f, 1f); 
	}

	void TurnOffHead(SpriteRenderer head)
	{
		head.enabled = false;
	}

	void Update()
	{
		if (!bossBar) 
		{
			if (bossScript != null) // If there is an actual beetle that this thing gets health from.
			{
				findingPlayer = false; // current meet and greet is over

				// Seeing the beetle go inactive in party mode disables the bar only once, and does
				// not respawn or touch the score.
				if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY) // party mode
				{
					if (bossScript.partyActive == true) // if our person is active
					{
						partyDisabled = false; // you are no longer disabled in our eyes
						myRend.enabled = true;
					} 
					else if (partyDisabled == false) // if you shouldn't be active but we think you are
					{
						PartyDisable (false); // start the upcoming "while inactive" checkers, but don't reset your score.

					}
				} 
			} 
			else if (findingPlayer == false)  // But, if you don't have an associated beetle yet...
			{
				StartCoroutine (FindPlayer ()); // do a find the beetle script
			}
		}

		healthAnim.SetBool ("Dead", playerDead);	// set to alive or dead

	}

	public void PartyDisable(bool respawn) // If party mode deactivates us. respawn indicates that we should reset the beetbot (for points - during a party)
	{
		partyDisabled = true;

		if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY && respawn == true)
		{
			SkullptorScript.theSkullptor.ReSpawnBeetBot (myPlayerNumber, SkullptorScript.theSkullptor.matchScore[myPlayerNumber]);
		}
	}

	public void UpdateMatchScore()
	{
		if (displayActive)
		{
			PointCountOn ();
		} 
		else 
		{
			PointCountOff ();
		}
	}
		
	public void AdjustHealthBar()
	{
		// Restarting by name makes the latest health change win over an animation that is still
		// running.
		StopCoroutine ("HealthBarAdjuster");
		StartCoroutine ("HealthBarAdjuster");
	}

	void RecalcHealthPercent()
	{
		if (bossScript != null)
		{
			// The old value becomes the start of the animation, so a hit from 1.0 to 0.6 moves the
			// bar from 1.0 to 0.6.
			prevHealth = barHealthPercent; // for animating the health bar animator.
			barHealthPercent = bossScript.healthPercent;
		}
	}

	public void FlashBar()
	{
		StopCoroutine ("FlashSeries");
		StartCoroutine ("FlashSeries");
	}

	IEnumerator FlashSeries()
	{
		healthAnim.GetComponent<SpriteRenderer> ().material.SetFloat ("_FlashAmount", 0.9f); // turn the content bar to white from reg
		yield return new WaitForSeconds(0.1f);
		healthAnim.GetComponent<SpriteRenderer> ().material.SetFloat ("_FlashAmount", 0f); // turn back
		yield return new WaitForSeconds(0.1f);
		healthAnim.GetComponent<SpriteRenderer> ().material.SetFloat ("_FlashAmount", 0.9f); // turn the content bar to white from reg
		yield return new WaitForSeconds(0.1f);
		healthAnim.GetComponent<SpriteRenderer> ().material.SetFloat ("_FlashAmount", 0f); // turn back
		yield return new WaitForSeconds(0.1f);
		healthAnim.GetComponent<SpriteRenderer> ().material.SetFloat ("_FlashAmount", 0.9f); // turn the content bar to white from reg
		yield return new WaitForSeconds(0.1f);
		healthAnim.GetComponent<SpriteRenderer> ().material.SetFloat ("_FlashAmount", 0f); // turn back

	}

	IEnumerator DangerZone()
	{
		playerDanger = true;
		yield return new WaitForSeconds(1f); // animation delay
		healthAnim.SetBool ("Alert", playerDanger);
	}

	public void PlayerAlive() // player is still alive, not dead, health regenning
	{
		playerDead = false; // between menu and transitions, the health bar can keep its state
		myRend.enabled = true; // on when you again at the menu too.
		healthAnim.GetComponent<SpriteRenderer>().enabled = true; // back on after death
		AdjustHealthBar(); // animate health changes during lives.
	}

	public void PlayerDead() // the health bar needs to worry no more about finding you or adjusting
	{
		playerDead = true; // disable this stuff
		healthAnim.SetFloat("Health", 0); // glassed
		// Dropping the reference makes Update start a new search on the next non-boss frame.
		bossScript = null; // Unloading reference to beetle who has gone away or died.
		barHealthPercent = 0f;
		prevHealth = 0f;
	}

	private IEnumerable FindNewBeetle() // In case multiple healthbars are looking for a beetle, they should cool down not ping on the same one...
	{
		while (SkullptorScript.theSkullptor.pBrain[myPlayerNumber - 1] != null) // no new bug!
		{
			yield return null;
		}
			
		StartCoroutine (FindPlayer ()); // in search of your lost beetle.
	}

	IEnumerator HealthBarAdjuster() // animate the health move
	{
		RecalcHealthPercent(); // One new Health Calc, WOO!

		float theTimer = 0f; // make a timer
		// The lerp stops with the timer just under 1, so the last value set can fall a little
		// short of barHealthPercent.
		while (theTimer < 1f) // for about a second
		{
			transHealth = Mathf.Lerp (prevHealth, barHealthPercent, theTimer / 1f); // set the health to between previous bar health and new bar health for smoothing out
			healthAnim.SetFloat ("Health", transHealth); // set to a value between 
			theTimer += Time.deltaTime; // aaaand count
			yield return null; // waiter for
		}
	}

}
