/*
 * Runs a breakable acid holder that claims two map tiles, tracks the terrain or other holders
 * beside those tiles, and bursts into falling acid when its hit points run out. Start launches
 * SetLeftRight. That coroutine waits for the map, claims the tiles and records the side
 * neighbours. It then polls each side every 0.05 seconds and caps a side with a nub once its
 * neighbour is gone. Fast collisions feed TakeHit, which spends hit points behind a half-second
 * immunity window. At zero, PoolBreak drops acid, gives terrain neighbours nubs and destroys the
 * holder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcidPoolHolderScript : MonoBehaviour
{
    public GameObject debugbug;
    /// <summary>
    /// Starting hit points, also pushed to the Animator's HP parameter in Awake and after every hit
    /// that does not break the holder.
    /// </summary>
    public int holderHP = 3;
    public GameObject acidDrop;
    public bool large;
    /// <summary>
    /// Set for half a second by DamCooler after each accepted hit; while true, TakeHit ignores
    /// damage.
    /// </summary>
    bool immunity = false;
    public GameObject nub;
    public Tile myLeftTile;
    public Tile myRightTile;
    MapLocatonUpdaterScript myLoc;
    /// <summary>
    /// Neighbour objects found beyond the right and left tiles. They stay null when there is none,
    /// and compare as null once Unity destroys them, which is what the polling checks detect.
    /// </summary>
    GameObject girderRight;
    GameObject girderLeft;

    private void Awake()
    {
        myLoc = GetComponent<MapLocatonUpdaterScript>();
        GetComponent<Animator>().SetInteger("HP", holderHP);
    }

    void Start()
    {
        StartCoroutine(SetLeftRight());
        
    }

    IEnumerator SetLeftRight()
    {
        // Tile offsets from the floored x position: a normal holder uses offsets 0 and 1, a large
        // one -1 and 2, and only those two outer tiles are claimed here.
        int leftAdj = 0;
        int rightAdj = 1;
        if (large == true)
        {
            leftAdj = -1;
            rightAdj = 2;
        }

        // The map and its tile array may not exist on the first frame, so the coroutine yields
        // until both are set.
        while (myLoc.theMap == null)
        {
            yield return null;
        }
        while (myLoc.theMap.tileMap == null)
        {
            yield return null;
        }
        // The x index is floor(x) plus half the map width (integer division) plus the offset; the
        // y index is floor(y + height/2). For example, with width 20, height 10 and position (3.4,
        // -2.5), a normal holder gets left (13, 2) and right (14, 2), and a large one gets (12, 2)
        // and (15, 2).
        myLeftTile = myLoc.theMap.tileMap[Mathf.FloorToInt(this.transform.position.x) + (myLoc.theMap.mapWidth / 2) + leftAdj, Mathf.FloorToInt(this.transform.position.y + (myLoc.theMap.mapHeight / 2f))];
        myRightTile = myLoc.theMap.tileMap[Mathf.FloorToInt(this.transform.position.x) + (myLoc.theMap.mapWidth / 2) + rightAdj, Mathf.FloorToInt(this.transform.position.y + (myLoc.theMap.mapHeight / 2f))];
        // Both tiles point back at this holder, so a holder placed beside it can find it as a
        // neighbour.
        myLeftTile.myObject = this.gameObject;
        myRightTile.myObject = this.gameObject;
        // Waiting to the end of the frame lets other objects that claim tiles during this frame do
        // so before the neighbours are read.
        yield return new WaitForEndOfFrame();
        // A neighbour past the map edge or with an empty myObject counts as no support.
        if (myRightTile.indexX + 1 < myLoc.theMap.tileMap.GetLength(0) && myLoc.theMap.tileMap[myRightTile.indexX + 1, myRightTile.indexY].myObject != null && (myLoc.theMap.tileMap[myRightTile.indexX + 1, myRightTile.indexY].myObject.GetComponent<TerrainScript>() || myLoc.theMap.tileMap[myRightTile.indexX + 1, myRightTile.indexY].myObject.GetComponent<AcidPoolHolderScript>()))
        {
            girderRight = myLoc.theMap.tileMap[myRightTile.indexX + 1, myRightTile.indexY].myObject;
        }
        if (myLeftTile.indexX - 1 >= 0 && myLoc.theMap.tileMap[myLeftTile.indexX - 1, myLeftTile.indexY].myObject != null && (myLoc.theMap.tileMap[myLeftTile.indexX - 1, myLeftTile.indexY].myObject.GetComponent<TerrainScript>() || myLoc.theMap.tileMap[myLeftTile.indexX - 1, myLeftTile.indexY].myObject.GetComponent<AcidPoolHolderScript>()))
        {
            girderLeft = myLoc.theMap.tileMap[myLeftTile.indexX - 1, myLeftTile.indexY].myObject;
        }
        // Polling starts only after the neighbours are recorded, so a side with no neighbour gets
        // its nub on the first tick, 0.05 seconds later.
        InvokeRepeating("CheckGirderRight", .05f, .05f);
        InvokeRepeating("CheckGirderLeft", .05f, .05f);
    }
    void CheckGirderRight()
    {
        if (girderRight == null)
        {
            // The nub sits one unit outside the right tile and is parented to the holder, so it is
            // destroyed with it; cancelling the invoke limits this to once per side.
            GameObject newNub = Instantiate(nub, myRightTile.tilePosition + new Vector2(1, 0), Quaternion.identity);
            newNub.GetComponent<Animator>().SetFloat("Theme", 0.03f);
            newNub.GetComponent<Animator>().SetInteger("Type", 2);
            newNub.transform.parent = this.transform;
            CancelInvoke("CheckGirderRight");
        }
        
    }
    void CheckGirderLeft()
    {
        if (girderLeft == null)
        {
            
            GameObject newNub = Instantiate(nub, myLeftTile.tilePosition + new Vector2(-1, 0), Quaternion.identity);
            newNub.GetComponent<Animator>().SetFloat("Theme", 0.03f);
            newNub.GetComponent<Animator>().SetInteger("Type", 3);
            newNub.transform.parent = this.transform;
            CancelInvoke("CheckGirderLeft");
            
        }

    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        // Only impacts with a relative speed above about 31.6 (squared above 1000) count, each as
        // one point of damage, credited to the colliding beetle if there is one.
        if (col.relativeVelocity.sqrMagnitude > 1000)
        {
            SteadyBeetCon lastAttacker = null;
            if (col.collider.GetComponent<SteadyBeetCon>())
            {
                lastAttacker = col.collider.GetComponent<SteadyBeetCon>();
            }
            TakeHit(1, lastAttacker);
        }
    }
    public void TakeHit(int hitAmount, SteadyBeetCon hitter)
    {
        if (immunity == false)
        {
            // Immunity starts before the HP change, so further hits within 0.5 seconds are
            // ignored; a hit larger than the remaining HP simply breaks the holder.
            StartCoroutine(DamCooler());
            holderHP = holderHP - hitAmount;
            if (holderHP <= 0)
            {
                PoolBreak(hitter);
            }
            else
            {
                GetComponent<Animator>().SetInteger("HP", holderHP);
            }
            
        }
    }
    IEnumerator DamCooler()
    {
        immunity = true;
        yield return new WaitForSeconds(.5f);
        immunity = false;
    }

    public void PoolBreak(SteadyBeetCon breaker)
    {
        SkullptorScript.theSkullptor.ShakeCamera(0.2f, 0.5f);
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxBranchBreak);
        // Three drops fall from half a unit below the centre at x-1, x and x+1, plus x-2 and x+2
        // when large, each credited to the breaker, which may be null.
        GameObject newAcidDrop = Instantiate(acidDrop, new Vector2(transform.position.x, transform.position.y - 0.5f), Quaternion.identity);
        newAcidDrop.GetComponent<FallingAcidScript>().causer = breaker;
        GameObject newAcidDrop1 = Instantiate(acidDrop, new Vector2(transform.position.x + 1, transform.position.y - 0.5f), Quaternion.identity);
        newAcidDrop1.GetComponent<FallingAcidScript>().causer = breaker;
        GameObject newAcidDrop2 = Instantiate(acidDrop, new Vector2(transform.position.x - 1, transform.position.y - 0.5f), Quaternion.identity);
        newAcidDrop2.GetComponent<FallingAcidScript>().causer = breaker;
        if (large == true)
        {
            GameObject newAcidDrop3 = Instantiate(acidDrop, new Vector2(transform.position.x + 2, transform.position.y - 0.5f), Quaternion.identity);
            newAcidDrop3.GetComponent<FallingAcidScript>().causer = breaker;
            GameObject newAcidDrop4 = Instantiate(acidDrop, new Vector2(transform.position.x - 2, transform.position.y - 0.5f), Quaternion.identity);
            newAcidDrop4.GetComponent<FallingAcidScript>().causer = breaker;
        }
        // Nubs are placed before Destroy, while the neighbour references and tile positions are
        // still held.
        AcidPoolNubNeighbors();
        Destroy(this.gameObject);
    }

    void AcidPoolNubNeighbors()
    {
        // Only terrain neighbours get a nub, placed on the holder's own tile and parented to that
        // terrain; a neighbouring holder gets none.
        if (girderLeft != null && girderLeft.GetComponent<TerrainScript>())
        {
            GameObject newNub = Instantiate(nub, myLeftTile.tilePosition, Quaternion.identity);
            newNub.GetComponent<Animator>().SetFloat("Theme", 0.03f);
            newNub.GetComponent<Animator>().SetInteger("Type", 2);
            newNub.transform.parent = girderLeft.transform;
        }
        if (girderRight != null && girderRight.GetComponent<TerrainScript>())
        {
            GameObject newNub = Instantiate(nub, myRightTile.tilePosition, Quaternion.identity);
            newNub.GetComponent<Animator>().SetFloat("Theme", 0.03f);
            newNub.GetComponent<Animator>().SetInteger("Type", 3);
            newNub.transform.parent = girderRight.transform;
        }
    }

}
