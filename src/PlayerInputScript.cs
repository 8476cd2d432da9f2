/*
 * Reads one Rewired player's actions each frame and passes them to the SteadyBeetCon on the same
 * object, as axis values and held flags plus calls on presses and releases. Awake binds the
 * Rewired player at index playerNumber minus one. Outside tutorial and open matches, Start either
 * begins idle counting for a human or switches the beetle to bot control. While the game is paused
 * or frozen, input isn't forwarded; only a controller-loss check runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerInputScript : MonoBehaviour
{
	SteadyBeetCon mainScript; // my script attached
	Rewired.Player myPlayer; // my rewire'n
	bool quickturnCooling;

	void Awake () 
	{
		mainScript = GetComponent <SteadyBeetCon> (); // To fuel this script, it will require this.

		// With player number 0, myPlayer stays null, and Update skips its input.
		if (mainScript.playerNumber > 0) // So as long as you have a player number, you can be used:
		{
			myPlayer = Rewired.ReInput.players.GetPlayer(mainScript.playerNumber - 1);
		}
	}

	void Start()
	{
		// The pHuman lookup uses playerNumber minus one, so the greater-than-zero test keeps it
		// from reading index -1.
		if (SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_TUTORIAL && SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_OPEN && mainScript.playerNumber > 0) 
		{
			if (SkullptorScript.theSkullptor.pHuman[mainScript.playerNumber - 1] == true) 
			{
				SkullptorScript.theSkullptor.BeginIdleCount(mainScript.playerNumber - 1); // start up idle checking
			} 
			else // not controlled
			{
				mainScript.SwitchToBot();
			}
		}
	}

	void Update()
	{
		if (myPlayer == null)
		{
			return;
		}

		if (!SkullptorScript.theSkullptor.gamePaused && !SkullptorScript.theSkullptor.gameFroze) 
		{
			mainScript.bodyHorzInput = myPlayer.GetAxis (SkullptorScript.ACTION_FIGHT_BODYHORZ);
			mainScript.bodyVertInput = myPlayer.GetAxis (SkullptorScript.ACTION_FIGHT_BODYVERT);
			mainScript.hornAxisInput = myPlayer.GetAxis (SkullptorScript.ACTION_FIGHT_HORNAXIS);


			// Held is true from either the dedicated button or the horn axis at 0.5 or more, so a
			// stick at 0.6 counts; horn down mirrors this at -0.5.
			if (myPlayer.GetButton (SkullptorScript.ACTION_FIGHT_HORNUP) || myPlayer.GetAxis (SkullptorScript.ACTION_FIGHT_HORNAXIS) >= 0.5f) 
			{
				mainScript.hornUpButtonHeld = true;
			} 
			else 
			{
				mainScript.hornUpButtonHeld = false;
			}


			if (myPlayer.GetButton (SkullptorScript.ACTION_FIGHT_HORNDOWN) || myPlayer.GetAxis (SkullptorScript.ACTION_FIGHT_HORNAXIS) <= -0.5f) 
			{
				mainScript.hornDownButtonHeld = true;
			} 
			else 
			{
				mainScript.hornDownButtonHeld = false;
			}



			// A new coroutine starts on every frame the axis stays beyond 0.5, not only on the
			// frame it crosses the threshold.
			if (myPlayer.GetAxis (SkullptorScript.ACTION_FIGHT_HORNAXIS) >= 0.5f) 
			{
				StartCoroutine (mainScript.HornStickUp ()); // this is for button mashing detection
			} 
			else if (myPlayer.GetAxis (SkullptorScript.ACTION_FIGHT_HORNAXIS) <= -0.5f) 
			{
				StartCoroutine (mainScript.HornStickDown ());
			}

			// HornUpPress is called every frame the button is held, not just on the frame it goes
			// down; HornDownPress below works the same way.
			if (myPlayer.GetButton (SkullptorScript.ACTION_FIGHT_HORNUP)) 
			{
				mainScript.HornUpPress ();
			}


			if (myPlayer.GetButton(SkullptorScript.ACTION_FIGHT_HORNDOWN)) 
			{
				mainScript.HornDownPress ();
			}


			// WingTrigger fires once on the press frame, while wingHeld below stays true for as
			// long as the button is down.
			if (myPlayer.GetButtonDown (SkullptorScript.ACTION_FIGHT_WING)) 
			{
				mainScript.WingTrigger ();
			}

			if (myPlayer.GetButton (SkullptorScript.ACTION_FIGHT_WING))
			{
				mainScript.wingHeld = true;
			} 
			else 
			{
				mainScript.wingHeld = false;
			}


			if (myPlayer.GetButtonDown (SkullptorScript.ACTION_FIGHT_CANCELFLIGHT)) 
			{
				mainScript.StopFlight ();
			}

			// Either direction past 0.5 counts, and CancelAttack repeats on every frame the stick
			// is held.
			if (Mathf.Abs (myPlayer.GetAxis (SkullptorScript.ACTION_FIGHT_STICKCANCEL)) > 0.5f) 
			{
				mainScript.CancelAttack (); // Recently Canceled or Currently holding
				mainScript.cancelStickActive = true;
			} 
			else 
			{
				mainScript.cancelStickActive = false; // you're not actively holding the cancelstick anymore.
			}

			if (myPlayer.GetButtonDown (SkullptorScript.ACTION_FIGHT_CANCELATTACK)) 
			{
				mainScript.CancelAttack ();
			}


			// A press within 0.05 seconds of the last accepted quickturn is dropped, not queued.
			if (myPlayer.GetButtonDown (SkullptorScript.ACTION_FIGHT_QUICKTURN) && quickturnCooling == false) 
			{
				StartCoroutine (QuickturnCooler ()); // make you unable to spam uturns
				mainScript.AboutFace ();
			}

			// Releasing the button clears the lock even if the matching press was refused by the
			// cooldown.
			if (myPlayer.GetButtonUp (SkullptorScript.ACTION_FIGHT_QUICKTURN)) 
			{
				mainScript.facingLockedByButton = false; // unlock direction if either method is called.
			}


			if (myPlayer.GetButtonUp (SkullptorScript.ACTION_FIGHT_HORNUP)) // Horn A-Button Release
			{
				mainScript.ReleaseHornUp ();
			}


			if (myPlayer.GetButtonUp (SkullptorScript.ACTION_FIGHT_HORNDOWN)) // Horn B-Button Release
			{
				mainScript.ReleaseHornDown ();
			}

			if (myPlayer.GetButtonDown(SkullptorScript.ACTION_FIGHT_PAUSE)) // pause button
			{
				// Pause is refused in the listed menu, config, champion and options scenes; the
				// pause coroutine receives this Rewired player and its number.
				if (SceneManager.GetActiveScene ().buildIndex != SkullptorScript.SCENE_MAIN 
					&& SceneManager.GetActiveScene ().buildIndex != SkullptorScript.SCENE_CONFIG_MULTIPLAYER_1 
					&& SceneManager.GetActiveScene ().buildIndex != SkullptorScript.SCENE_CONFIG_MULTIPLAYER_2 
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_RAND
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_URBAN
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_SLATE
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_PAINFOREST
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_GHOSTLANDS
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_DESERT
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_DEEPWOOD
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_SKY
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_FACTORY
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CHAMP_MAW
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_OPTIONS
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CONFIG_CHALLENGE_1
                    && SceneManager.GetActiveScene().buildIndex != SkullptorScript.SCENE_CONFIG_CHALLENGE_3) // no pausing when flipping back or just selecting players or at the credits-ville
				{
					StartCoroutine(SkullptorScript.theSkullptor.PauseGame(myPlayer, mainScript.playerNumber));
				}
			}
			

			// In party mode any button press from this player resets its idle timeout, passing
			// playerNumber itself.
			if (SkullptorScript.theSkullptor.partyMode == true && myPlayer.GetAnyButtonDown()) // if partying.. click a button.
			{
				SkullptorScript.theSkullptor.ResetIdleTimeout(mainScript.playerNumber);
			}
		} 
		else
		{
			// Runs only while paused or frozen: a beetle whose player has no joystick and no
			// keyboard, and that has no BeetBotScript, is switched to a bot.
			if (myPlayer.controllers.joystickCount < 1 && myPlayer.controllers.Keyboard == null && GetComponent <BeetBotScript> () == null) 
			{
				mainScript.SwitchToBot();
			}
		}
	}

	/// <summary>
	/// Blocks repeat quickturns by holding quickturnCooling true for 0.05 seconds.
	/// </summary>
	IEnumerator QuickturnCooler() // for production of the quickturn sound effect
	{
		quickturnCooling = true;
		yield return new WaitForSeconds (0.05f);
		quickturnCooling = false;
	}
}
