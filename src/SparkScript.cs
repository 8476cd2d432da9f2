/*
 * Moves a spark tile by tile along map wires, using the tiles' hasSpark flags as shared ownership.
 * Once the location updater reports a tile, the spark claims it, then each step waits out the
 * previous move, pauses half a second, asks FindNext for a wired neighbour and lerps there while
 * the flags pass to the new tile. A polling check ends the spark as soon as anything clears the
 * flag on its tile. Reaching a charge device ends it on arrival; finding no way on smashes the
 * current terrain and ends it. Touched beetles are shocked and attacked, each at most once per
 * half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SparkScript : MonoBehaviour
{
    private Tile curTile;
    /// <summary>
    /// Awake turns zero into right. FindNext acts only on exactly right, down, left or up; any
    /// other value finds no tile.
    /// </summary>
    public Vector2 drection;

    public GameObject chargeCorpse;
    public GameObject dispersalCorpse;

    /// <summary>
    /// Beetles struck in the last half second, so one lingering in the trigger is not hit every
    /// frame.
    /// </summary>
    List<SteadyBeetCon> hitList = new List<SteadyBeetCon>();

    /// <summary>
    /// True while MoveTo is lerping; MoveSpark waits on it before taking the next step.
    /// </summary>
    bool moving = false;
    float moveTime = 0.5f;
    MapLocatonUpdaterScript myLoc;

    void Awake()
    {
        myLoc = GetComponent<MapLocatonUpdaterScript>();
        if (drection == Vector2.zero)
        {
            drection = Vector2.right;
        }

        StartCoroutine(FirstTile());
    }

    /// <summary>
    /// Polls each frame until a current tile exists, because stepping and the validity check both
    /// read curTile.
    /// </summary>
    IEnumerator FirstTile()
    {
        while (myLoc.currentTile == null)
        {
            yield return null;
        }

        curTile = myLoc.currentTile;
        curTile.hasSpark = true;
        StartCoroutine(MoveSpark());
        // Polls every 0.01 seconds so the spark dies soon after another party clears hasSpark on
        // its tile.
        InvokeRepeating("CheckValidity", .01f, .01f);
    }

    void CheckValidity()
    {
        if (curTile.hasSpark == false)
        {
            EndSpark();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        SteadyBeetCon colBeet = col.transform.root.GetComponent<SteadyBeetCon>();

        if (colBeet != null)
        {
            if (hitList.Contains(colBeet) == false)
            {
                StartCoroutine(HitListCooler(colBeet));
                colBeet.SetStatusShock(Random.Range(2f, 5f));
                // Pushes the beetle directly away from the spark and credits its lastAttacker; the
                // shock lasts 2 to 5 seconds.
                colBeet.ApplyAttack(2, 1, 1f, 1f, colBeet.transform.position - transform.position, colBeet.lastAttacker, false);
            }
        }
    }

    IEnumerator HitListCooler(SteadyBeetCon hBeet)
    {
        hitList.Add(hBeet);
        yield return new WaitForSeconds(.5f);
        hitList.Remove(hBeet);
    }

    /// <summary>
    /// Leaves the tile only if this spark still owns it after the wait.
    /// </summary>
    IEnumerator MoveSpark()
    {
        while (moving == true)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        if (curTile.hasSpark == true)
        {
            Tile nextTile = FindNext();
            if (nextTile != null)
            {
                // Entering a charge device drops the collider so the last leg hurts no one; this
                // step also ends the chain, as MoveSpark is not restarted.
                if (nextTile.chargeDevice == true)
                {
                    Destroy(GetComponent<CircleCollider2D>());
                }

                StartCoroutine(MoveTo(new Vector3(nextTile.tilePosition.x, nextTile.tilePosition.y, transform.position.z)));
                // Ownership moves before the move finishes, so TileCheck rejects the tile for
                // other sparks and CheckValidity watches the new tile at once.
                curTile.hasSpark = false;
                nextTile.hasSpark = true;
                curTile = nextTile;
                if (nextTile.chargeDevice == false)
                {
                    StartCoroutine(MoveSpark());
                }
            }
            else
            {
                // no wires. Shut down.
                curTile.myObject.GetComponent<TerrainScript>().Smash();
                EndSpark();
            }
        }
        else
        {
            EndSpark();
        }
    }

    /// <summary>
    /// Tries straight ahead, then the two turns, then reversing: right checks right, down, up,
    /// left; down checks down, left, right, up; left checks left, up, down, right; up checks up,
    /// right, left, down. Index Y minus one is down. Moving right with no horizontal wire ahead but
    /// a vertical wire below, drection becomes down.
    /// </summary>
    Tile FindNext()
    {
        Tile nextTile = null;
        if (drection == Vector2.right)
        {
            if (TileCheck(myLoc.theMap.tileMap[curTile.indexX + 1, curTile.indexY], false) == true)
            {
                drection = Vector2.right;
                nextTile = myLoc.theMap.tileMap[curTile.indexX + 1, curTile.indexY];
            }
            else
            {
                if (TileCheck(myLoc.theMap.tileMap[curTile.indexX, curTile.indexY - 1], true) == true)
                {
                    drection = Vector2.down;
                    nextTile = myLoc.theMap.tileMap[curTile.indexX, curTile.indexY - 1];
                }
                else
                {
                    if (TileCheck(myLoc.theMap.tileMap[curTile.indexX, curTile.indexY + 1], true) == true)
                    {
                        drection = Vector2.up;
                        nextTile = myLoc.theMap.tileMap[curTile.indexX, curTile.indexY + 1];
                    }
                    else
                    {
                        if (TileCheck(myLoc.theMap.tileMap[curTile.indexX - 1, curTile.indexY], false) == true)
                        {
                            drection = Vector2.left;
                            nextTile = myLoc.theMap.tileMap[curTile.indexX - 1, curTile.indexY];
                        }
                    }
                }
            }
        }
        else
        {
            if (drection == Vector2.down)
            {
                if (TileCheck(myLoc.theMap.tileMap[curTile.indexX, curTile.indexY - 1], true) == true)
                {
                    drection = Vector2.down;
                    nextTile = myLoc.theMap.tileMap[curTile.indexX, curTile.indexY - 1];
                }
                else
                {
                    if (TileCheck(myLoc.theMap.tileMap[curTile.indexX - 1, curTile.indexY], false) == true)
                    {
                        drection = Vector2.left;
                        nextTile = myLoc.theMap.tileMap[curTile.indexX - 1, curTile.indexY];
                    }
                    else
                    {
                        if (TileCheck(myLoc.theMap.tileMap[curTile.indexX + 1, curTile.indexY], false) == true)
                        {
                            drection = Vector2.right;
                            nextTile = myLoc.theMap.tileMap[curTile.indexX + 1, curTile.indexY];
                        }
                        else
                        {
                            if (TileCheck(myLoc.theMap.tileMap[curTile.indexX, curTile.indexY + 1], true) == true)
                            {
                                drection = Vector2.up;
                                nextTile = myLoc.theMap.tileMap[curTile.indexX, curTile.indexY + 1];
                            }
                        }
                    }
                }
            }
            else
            {
                if (drection == Vector2.left)
                {
                    if (TileCheck(myLoc.theMap.tileMap[curTile.indexX - 1, curTile.indexY], false) == true)
                    {
                        drection = Vector2.left;
                        nextTile = myLoc.theMap.tileMap[curTile.indexX - 1, curTile.indexY];
                    }
                    else
                    {
                        if (TileCheck(myLoc.theMap.tileMap[curTile.indexX, curTile.indexY + 1], true) == true)
                        {
                            drection = Vector2.up;
                            nextTile = myLoc.theMap.tileMap[curTile.indexX, curTile.indexY + 1];
                        }
                        else
                        {
                            if (TileCheck(myLoc.theMap.tileMap[curTile.indexX, curTile.indexY - 1], true) == true)
                            {
                                drection = Vector2.down;
                                nextTile = myLoc.theMap.tileMap[curTile.indexX, curTile.indexY - 1];
                            }
                            else
                            {
                                if (TileCheck(myLoc.theMap.tileMap[curTile.indexX + 1, curTile.indexY], false) == true)
                                {
                                    drection = Vector2.right;
                                    nextTile = myLoc.theMap.tileMap[curTile.indexX + 1, curTile.indexY];
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (drection == Vector2.up)
                    {
                        if (TileCheck(myLoc.theMap.tileMap[curTile.indexX, curTile.indexY + 1], true) == true)
                        {
                            drection = Vector2.up;
                            nextTile = myLoc.theMap.tileMap[curTile.indexX, curTile.indexY + 1];
                        }
                        else
                        {
                            if (TileCheck(myLoc.theMap.tileMap[curTile.indexX + 1, curTile.indexY], false) == true)
                            {
                                drection = Vector2.right;
                                nextTile = myLoc.theMap.tileMap[curTile.indexX + 1, curTile.indexY];
                            }
                            else
                            {
                                if (TileCheck(myLoc.theMap.tileMap[curTile.indexX - 1, curTile.indexY], false) == true)
                                {
                                    drection = Vector2.left;
                                    nextTile = myLoc.theMap.tileMap[curTile.indexX - 1, curTile.indexY];
                                }
                                else
                                {
                                    if (TileCheck(myLoc.theMap.tileMap[curTile.indexX, curTile.indexY - 1], true) == true)
                                    {
                                        drection = Vector2.down;
                                        nextTile = myLoc.theMap.tileMap[curTile.indexX, curTile.indexY - 1];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return nextTile;
    }

    /// <summary>
    /// A tile qualifies when no spark holds it and it is a charge device or carries a wire on the
    /// move's axis: vertWire for up or down, horzWire for left or right.
    /// </summary>
    private bool TileCheck(Tile tCheck, bool vertCheck)
    {
        bool qualifies = false;

        if (tCheck.hasSpark == false)
        {
            if (tCheck.chargeDevice == true)
            {
                qualifies = true;
            }
            else
            {
                if (vertCheck == true && tCheck.vertWire == true)
                {
                    qualifies = true;
                }
                else
                {
                    if (vertCheck == false && tCheck.horzWire == true)
                    {
                        qualifies = true;
                    }
                }
            }
        }

        return qualifies;
    }

    /// <summary>
    /// Sets the animator's Vert flag from the axis, then lerps over moveTime, so 0.25 seconds in
    /// the spark is halfway.
    /// </summary>
    IEnumerator MoveTo(Vector3 newPos)
    {
        moving = true;
        Vector3 startPos = transform.position;
        float timer = 0f;
        if (drection.x != 0)
        {
            GetComponent<Animator>().SetBool("Vert", false);
        }
        else
        {
            GetComponent<Animator>().SetBool("Vert", true);
        }

        while (timer < moveTime)
        {
            transform.position = Vector3.Lerp(startPos, newPos, timer / moveTime);
            timer += Time.deltaTime;
            yield return null;
        }

        moving = false;
        // curTile already points at the destination, so arriving on a charge device ends the
        // spark.
        if (curTile.chargeDevice == true)
        {
            EndSpark();
        }
    }

    /// <summary>
    /// CheckValidity, MoveSpark and MoveTo can all reach EndSpark; this flag makes the flag clear
    /// and destroy happen once.
    /// </summary>
    bool ending;

    public void EndSpark()
    {
        if (ending == false)
        {
            ending = true;
            curTile.hasSpark = false;
            Destroy(gameObject);
        }
    }
}
