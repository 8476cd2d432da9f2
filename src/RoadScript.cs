/*
 * Models a destructible road tile that takes damage like the dirt tile and also checks whether it
 * still has support. Its hit points map to five animator bands, and a top fluf is removed once
 * damage pulls it below 80 percent. CheckSides runs in Awake and whenever a neighbouring tile is
 * destroyed. With nothing below, or for a dirt wall with nothing above, the tile destroys itself.
 * A normal road supported on only one side is replaced by a ledge prefab through BecomeLedge, and
 * a ledge with no support behind it is destroyed. Each destruction asks neighbours to recheck, so
 * loss of support can spread tile by tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoadScript : MonoBehaviour
{
    float damagePoint = 25;
    /// <summary>
    /// Public so BecomeLedge can copy the remaining hp into the replacement ledge.
    /// </summary>
    public float hp = 30;
    float maxHp = 30;

    [SerializeField] Animator myAnimator;
    public Transform chunk;
    public Color[] myColors;
    
    int neighborLayermask = (1 << SkullptorScript.LAYER_MISC_TERRAIN) | (1 << SkullptorScript.LAYER_GROUND) | (1 << SkullptorScript.LAYER_WALL);

    float flashSpeed = 0.05f;
    float flashAmount = 0.5f;
    /// <summary>
    /// Set on the spawned ledge by BecomeLedge; a ledge checks for support behind it, with the
    /// direction taken from localScale.
    /// </summary>
    public bool isLedge;
    /// <summary>
    /// A dirt wall also needs a tile above it to survive.
    /// </summary>
    public bool isDirtWall;

    public GameObject roadLedgeObject;

    //Living Dirt
    public GameObject topFluf;
    public GameObject groundFluf;
    public GameObject roadFrags;
    GameObject myFluf;


    void Awake()
    {
        myAnimator = GetComponent<Animator>();
        // Runs at once, without waiting for the level map as the dirt tile does.
        CheckSides();
        // One tile in three gets a top fluf 0.75 above it, watched by FlufCheck every 0.1 s; of
        // the rest, one in 25 gets a ground fluf, about 2.7 percent overall.
        if(Random.Range(0,3) == 0)
        {
            myFluf = Instantiate(topFluf, transform.position + new Vector3(0, 0.75f, 0), Quaternion.identity); 
            myFluf.transform.parent = transform.parent;
            InvokeRepeating("FlufCheck", 0.1f, 0.1f);
        }
        else if(Random.Range(0,25) == 0)
        {
            myFluf = Instantiate(groundFluf, transform.position, Quaternion.identity); 
            myFluf.transform.parent = transform.parent;
        }
    }

    //If not on fully intact road, remove enviro fluer
    void FlufCheck()
    {
        // With maxHp 30 the fluf goes once hp drops below 24, the same point where the HP band
        // leaves 5.
        if(hp < maxHp*0.8f)
        {
            Destroy(myFluf);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        float fDamage = col.relativeVelocity.magnitude/damagePoint;
        // Unlike dirt, the arena bounds layer is also ignored here.
        if(col.collider.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE && col.collider.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS)
        {    
            GetDamaged(fDamage, true);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS)
        {
            if(col.GetComponent<EnergyFormBase>())
            {
                GetDamaged(col.GetComponent<EnergyFormBase>().forceGrade*2, true);
            }
            else if(col.GetComponent<EnviroExplosionScript>())
            {
                Debug.Log("Explosion hit road.");
                GetDamaged(Random.Range(5, 10), true);
            }
        }
    }

    /// <summary>
    /// With flash false the damage and HP band still apply, but the flash, chunks and sound are
    /// skipped; BecomeLedge calls it that way.
    /// </summary>
    public void GetDamaged(float damount, bool flash)
    {
        if(damount >= 1)
        {
            hp -= damount;
            if(flash)
            {
                StartCoroutine(DamageFlash());
                if(damount >= 3)
                {
                    ThrowChunks(1, 3);
                    SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxTerrainDamage);
                }
            }
            // Bands sit at 80/60/40/20 percent of maxHp; with 30: 24+ is 5, 18+ is 4, 12+ is 3, 6+
            // is 2, above 0 is 1. For example, 30 minus 9 leaves 21, which is band 4.
            if (hp >= maxHp*0.8f)
            {
                myAnimator.SetInteger("HP", 5);
            }
            else if (hp >= maxHp*0.6f)
            {
                myAnimator.SetInteger("HP", 4);
            }
            else if (hp >= maxHp*0.4f)
            {
                myAnimator.SetInteger("HP", 3);
            }
            else if (hp >= maxHp*0.2f)
            {
                myAnimator.SetInteger("HP", 2);
            }
            else if (hp > 0)
            {
                myAnimator.SetInteger("HP", 1);
            }
            else
            {
                // Zero or below removes the tile.
                DestroyRoad();
            }
        }
    }

    public void DestroyRoad()
    {
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxBranchBreak);
        SkullptorScript.theSkullptor.ShakeCamera(0.25f, 0.5f);

        // Same 2x2 neighbour recheck as the dirt tile, so tiles that leaned on this one
        // re-evaluate their support.
        Collider2D[] hits = Physics2D.OverlapAreaAll((Vector2)transform.position + new Vector2(-1f, 1f), (Vector2)transform.position + new Vector2(1f, -1f), neighborLayermask);
        foreach (Collider2D co in hits)
        {
            if(co.GetComponent<DirtBlockScript>())
            {
                co.GetComponent<DirtBlockScript>().CallCheckSides();
            }
            else if (co.GetComponent<RoadScript>())
            {
                co.GetComponent<RoadScript>().CallCheckSides();
            }
        }

        // Tinted from myColors, which therefore needs at least three entries.
        roadFrags = Instantiate(roadFrags, transform.position, Quaternion.identity);
        roadFrags.GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", myColors[0]);
        roadFrags.GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", myColors[1]);
        roadFrags.GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", myColors[2]);
        roadFrags.GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", myColors[2]);

        Destroy(gameObject); 
    }

    //Call these after a new block is created
    public void CallCheckSides()
    {
        StartCoroutine(CallCheckSidesDelay());
    }

    IEnumerator CallCheckSidesDelay()
    {
        yield return new WaitForSeconds(0.001f);

        CheckSides();
    }

    //Road disintigrates if nothing below.
    void CheckSides()
    {
        //Raycasting down for ground
        bool foundBlock = false;
        // First requirement: a different dirt or road tile within one unit below; without it the
        // final else destroys the tile.
        RaycastHit2D[] bottomCheck = Physics2D.RaycastAll(transform.position, Vector2.down, 1f, neighborLayermask);
        foreach (RaycastHit2D co in bottomCheck)
        {
            if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
            {
                if(co.transform.root != transform.root)
                {
                    foundBlock = true;
                    break;
                }
            }
        }
        if(foundBlock)
        {
            foundBlock = false;
            //Dirt walls don't need more blocks on opposite side
            if(isDirtWall)
            {
                // A dirt wall also needs a tile above. If there is none it is destroyed, and the
                // return stops further checks on a tile that is going away.
                RaycastHit2D[] topCheck = Physics2D.RaycastAll(transform.position, Vector2.up, 1f, neighborLayermask);
                foreach (RaycastHit2D co in topCheck)
                {
                    if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
                    {
                        if(co.transform.root != transform.root)
                        {
                            foundBlock = true;
                            break;
                        }
                    }
                }
                if(foundBlock == false)
                {
                    DestroyRoad();
                    return;
                }
                else
                {
                    // Reset for the next check; a surviving dirt wall still goes through the ledge
                    // or normal side checks.
                    foundBlock = false;
                }
            }
            if(isLedge)
            {
                // The back direction is opposite to localScale.x: a ledge flipped to -1 by
                // BecomeLedge looks right, one with x of 1 looks left.
                RaycastHit2D[] backCheck = Physics2D.RaycastAll(transform.position, new Vector2(-transform.localScale.x, 0f), 1f, neighborLayermask);
                foreach (RaycastHit2D co in backCheck)
                {
                    if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
                    {
                        if(co.transform.root != transform.root)
                        {
                            foundBlock = true;
                            break;
                        }
                    }
                }
                if(foundBlock == false)
                {
                    DestroyRoad();
                }
            }
            else
            {
                // A normal road first looks right, then left, to decide between staying, becoming
                // a ledge or breaking.
                RaycastHit2D[] rightCheck = Physics2D.RaycastAll(transform.position, Vector2.right, 1f, neighborLayermask);
                foreach (RaycastHit2D co in rightCheck)
                {
                    if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
                    {
                        if(co.transform.root != transform.root)
                        {
                            foundBlock = true;
                            break;
                        }
                    }
                }
                //If block on right, check left side
                if(foundBlock)
                {
                    foundBlock = false;
                    RaycastHit2D[] leftCheck = Physics2D.RaycastAll(transform.position, Vector2.left, 1f, neighborLayermask);
                    foreach (RaycastHit2D co in leftCheck)
                    {
                        if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
                        {
                            if(co.transform.root != transform.root)
                            {
                                foundBlock = true;
                                break;
                            }
                        }
                    }
                    if(foundBlock == false)
                    {
                        BecomeLedge(false);
                    }
                }
                else
                {
                    RaycastHit2D[] leftCheck = Physics2D.RaycastAll(transform.position, Vector2.left, 1f, neighborLayermask);
                    foreach (RaycastHit2D co in leftCheck)
                    {
                        if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
                        {
                            if(co.transform.root != transform.root)
                            {
                                foundBlock = true;
                                break;
                            }
                        }
                    }
                    // Support on the left only gives a right-facing ledge; no support on either
                    // side destroys the tile.
                    if(foundBlock)
                    {
                        BecomeLedge(true);
                    }
                    else
                    {
                        DestroyRoad();
                    }
                }
            }
        }
        else
        {
            DestroyRoad();
        }
    }

    //Break easy pieces off with no support
    void BecomeLedge(bool rightFacing)
    {
        // Spawns the ledge prefab at this tile's position; when not right facing its scale x
        // becomes -1, turning its back ray to the right.
        GameObject ledgeObject = Instantiate(roadLedgeObject, transform.position, Quaternion.identity);
        if(!rightFacing)
        {
            ledgeObject.transform.localScale = new Vector3(-1,1,1);
        }
        RoadScript myLedge = ledgeObject.GetComponent<RoadScript>();
        // The new instance's Awake already ran inside Instantiate, so its first CheckSides used
        // the prefab's isLedge value before these assignments.
        myLedge.isLedge = true;
        myLedge.hp = hp;
        // Carries damage over and deals 4 more without flash, which also sets its HP band: 30
        // becomes 26 (band 5); with 4 or less left the ledge is destroyed at once.
        myLedge.GetDamaged(4, false);
        Destroy(gameObject);
    }

    void ThrowChunks(int min, int max)
    {
        // The exclusive int upper bound makes max inclusive: (1,3) throws 1 to 3 chunks.
        int chunkNum = Random.Range(min, max+1);
        for (int i = 0; i < chunkNum; i++)
        {
            Chunk();
        }
    }
    void Chunk()
    {
        // Random point inside the tile's footprint, sized by localScale.
        float xPos = Random.Range(transform.position.x - transform.localScale.x/2, transform.position.x + transform.localScale.x/2);
        float yPos = Random.Range(transform.position.y - transform.localScale.y/2, transform.position.y + transform.localScale.y/2);
        Component myChunk  = Instantiate(chunk,  new Vector3(xPos, yPos, transform.position.z), Quaternion.identity);
        myChunk.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Splinters";

        myChunk.GetComponent<BitsDancerScript>().bitColors = myColors;
        // Random push, each component from -100 to 99.
        myChunk.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)));
    }
    /// <summary>
    /// Sets the shader flash for flashSpeed seconds, then back to 0.
    /// </summary>
    IEnumerator DamageFlash()
    {
        //Get sprite renderer
        GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", flashAmount); 
        yield return new WaitForSeconds(flashSpeed);
        GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0); 
    }   
}
