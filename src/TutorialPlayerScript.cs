/*
 * Each frame, reads the SteadyBeetCon on the same object and, depending on the tutorial manager's
 * current phase, raises the matching completion flag on TutorialManagerScript when the player
 * performs that phase's move. Flags are only ever set to true here, so clearing or acting on them
 * is left to the manager. Phase 6 and phases above 13 have no check.
 */
using Rewired;
using UnityEngine;

public class TutorialPlayerScript : MonoBehaviour
{
    public TutorialManagerScript tutMan;

    /// <summary>
    /// Cached in Awake, so Update assumes a SteadyBeetCon sits on the same GameObject.
    /// </summary>
    private SteadyBeetCon myBrain;

    void Awake()
    {
        myBrain = GetComponent<SteadyBeetCon>();
    }

    private void DeadBeet()
    {
        // Asks the manager for a replacement player, but only while the application is playing.
        if (Application.isPlaying)
            tutMan.GeneratePlayer();
    }
    private void Update()
    {
        if (tutMan.tutPhase == 1)
        {
            // Half deflection is the threshold: an input of 0.3 registers nothing, while 0.5 or
            // more counts as a move right.
            if (myBrain.bodyHorzInput >= 0.5f)
            {
                tutMan.movedRight = true;
            }
            if (myBrain.bodyHorzInput <= -0.5f)
            {
                tutMan.movedLeft = true;
            }
        }
        else if (tutMan.tutPhase == 2)
        {
            //Movement Up & Down
            if (myBrain.bodyVertInput >= 0.5f)
            {
                tutMan.movedUp = true;
            }
            if (myBrain.bodyVertInput <= -0.5f)
            {
                tutMan.movedDown = true;
            }
        }
        else if (tutMan.tutPhase == 3)
        {
            if (myBrain.currentStance == SteadyBeetCon.STANCE_RUSH) //Rush
            {
                tutMan.usedRush = true;
            }
        }
        else if (tutMan.tutPhase == 4)
        {
            if (myBrain.currentStance == SteadyBeetCon.STANCE_ROCKET) //Rocket
            {
                tutMan.usedRocket = true;
            }
        }
        else if (tutMan.tutPhase == 5)
        {
            if (myBrain.currentStance == SteadyBeetCon.STANCE_PLUNGE) //Plunge
            {
                tutMan.usedPlunge = true;
            }
        }
        else if (tutMan.tutPhase == 7)
        {
            // This phase is detected from the head lockout state rather than from a stance or
            // button.
            if (myBrain.lockoutHeadUp)
            {
                tutMan.hitWithSlam = true;
            }
        }
        else if (tutMan.tutPhase == 8)
        {
            if (myBrain.lockoutHeadDown)
            {
                tutMan.hitWithThrow = true;
            }
        }
        else if (tutMan.tutPhase == 9)
        {
            // Requires headRot equal to 1 plus either the cancel button or both horn buttons held
            // together; playerNumber is reduced by one to index Rewired's player list.
            if (myBrain.headRot == 1 && (ReInput.players.GetPlayer(myBrain.playerNumber - 1).GetButton(SkullptorScript.ACTION_FIGHT_CANCELATTACK) || (ReInput.players.GetPlayer(myBrain.playerNumber - 1).GetButton(SkullptorScript.ACTION_FIGHT_HORNUP) && ReInput.players.GetPlayer(myBrain.playerNumber - 1).GetButton(SkullptorScript.ACTION_FIGHT_HORNDOWN))))
            {
                tutMan.canceledAttack = true;
            }
        }
        else if (tutMan.tutPhase == 10) //Front Flip
        {
            if (myBrain.currentStance == SteadyBeetCon.STANCE_FLIP_UP)
            {
                tutMan.usedFrontflip = true;
            }
        }
        else if (tutMan.tutPhase == 11) //Back Flip
        {
            if (myBrain.currentStance == SteadyBeetCon.STANCE_FLIP_DOWN)
            {
                tutMan.usedBackflip = true;
            }
        }
        else if (tutMan.tutPhase == 12) //Boost
        {
            if (myBrain.currentStance == SteadyBeetCon.STANCE_COMET)
            {
                tutMan.usedComet = true;
            }
        }
        else if (tutMan.tutPhase == 13) //Hook
        {
            if (myBrain.currentStance == SteadyBeetCon.STANCE_HOOK)
            {
                tutMan.usedHook = true;
            }
        }
    }
}
