/*
 * AI beetle for the tutorial's combat lessons, built on AIControlScript. It swings its horn every
 * 1.5 s, but only while the manager is in phase 14. A non-dummy also patrols: every 0.5 s it
 * checks the tile ahead and turns back at the map edge, at unwalkable or hazard tiles, and,
 * outside phase 14, at the player.
 */
using UnityEngine;
using System.Collections;

public class TutorialEnemyScript : AIControlScript
{
    public TutorialManagerScript tutMan;

    public bool dummy;

    public override void StartingTasks()
    {
        InvokeRepeating("TimedSwing", 1.5f, 1.5f);
        if (dummy)
        {
            // A dummy gets heading 0 and no path checks, so it does not patrol.
            heading = 0;
        } else
        {
            InvokeRepeating("CheckPath", 2f, 0.5f);
        }
    }
    void TimedSwing()
    {
        if (tutMan.tutPhase == 14)
        {
            StartCoroutine(MySlam());
        }
    }

    public override IEnumerator MySlam()
    {
        // The horn is held for a random 0.01 to 0.1 s before release.
        float atkRand = Random.Range(0.01f, 0.1f);
        myScript.HornUpPress();
        yield return new WaitForSeconds(atkRand);
        myScript.ReleaseHornUp();

        Vector2 movementPoint = transform.root.position;

        // The circle has radius 1 and is centred 1 unit ahead in the facing direction and 0.25
        // below the root.
        Collider2D[] slamContacts = Physics2D.OverlapCircleAll(new Vector2(movementPoint.x + 1.0f * myScript.theOrienter, movementPoint.y - 0.25f), 1.0f);
        foreach (Collider2D hazCheck in slamContacts)
        {
            if (hazCheck.transform.root.GetComponent<SteadyBeetCon>())
            {
                int opponentLevel = hazCheck.transform.root.GetComponent<SteadyBeetCon>().currentStance;
            }
        }
    }

    void CheckPath()
    {
        if (myScript.feetOnGround)
        {
            bool hasPath = false;
            Tile futureTile = null;
            // The tile ahead is one index step along theOrienter. An index outside 0 to mapWidth-1
            // counts as no path.
            if (myLoc.currentTile.indexX + myScript.theOrienter >= 0 && myLoc.currentTile.indexX + myScript.theOrienter < theMap.mapWidth)
            {
                futureTile = theMap.tileMap[myLoc.currentTile.indexX + myScript.theOrienter, myLoc.currentTile.indexY];
                if (futureTile.walkable == true && futureTile.hazardHere.Count < 1)
                {
                    hasPath = true;
                    // Outside phase 14 a player on the next tile blocks the path, so the enemy
                    // turns away instead of walking into them.
                    if (tutMan.tutPhase != 14 && futureTile.playerHere.Count > 0)
                    {
                        hasPath = false;
                    }
                }
            } else
            {
                hasPath = false;
            }
            if (hasPath == false)
            {
                // Nothing happens while airborne, so turns happen only on the ground.
                Turning();
            }
        }
    }

    
}
