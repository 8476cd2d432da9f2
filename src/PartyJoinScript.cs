/*
 * During an active, unpaused level, polls Rewired players 0 to 3 every frame. The first button
 * press from a player who is not yet human joins them as party member i+1 and marks them human, so
 * each joins once.
 */
using UnityEngine;
using Rewired;

public class PartyJoinScript : MonoBehaviour {
	// Update is called once per frame
	void Update () {

        if (SkullptorScript.theSkullptor.levelStarted && !SkullptorScript.theSkullptor.levelEnded && !SkullptorScript.theSkullptor.gamePaused) {
            for (int i = 0; i < 4; i++) {
                if (!SkullptorScript.theSkullptor.pHuman[i] && ReInput.players.GetPlayer(i).GetAnyButtonDown()) {
                    SkullptorScript.theSkullptor.JoinParty(i + 1);
                    SkullptorScript.theSkullptor.pHuman[i] = true;
                }
            }
        }

    }
}
