/*
 * Models a destructible dirt tile. Impacts, energy forms and explosions lower its hit points,
 * throw coloured chunks and flash the sprite. At zero it plays effects, spawns tinted fragments
 * and removes itself. Once the level map reports ready, and again whenever a nearby dirt or road
 * tile is destroyed, CheckSides casts short rays in four directions and gives the animator one
 * bool per side saying whether another terrain tile sits there. DestroyDirt starts that recheck on
 * its neighbours through CallCheckSides, which waits at least a frame so the removed tile is no
 * longer hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DirtBlockScript : MonoBehaviour
{
    /// <summary>
    /// Divisor for collision speed: a relative speed of 25 units deals 1 damage, 75 deals 3.
    /// </summary>
    float damagePoint = 25;
    /// <summary>
    /// Starts equal to maxHp; GetDamaged lowers it and destroys the tile at zero or below.
    /// </summary>
    float hp = 30;
    float maxHp = 30;

    //0 is top, 1 is left, 2 is right, 3 is bottom.
    const int SIDE_TOP = 0;
    const int SIDE_LEFT = 1;
    const int SIDE_RIGHT = 2;
    const int SIDE_BOTTOM = 3;
    /// <summary>
    /// Indexed by the SIDE_ constants; an entry is true when CheckSides found a different dirt or
    /// road tile within one unit on that side.
    /// </summary>
    bool[] openSides;

    [SerializeField]Animator myAnim;
    public Transform chunk;
    public Color[] myColors;
    /// <summary>
    /// Bit mask of the three terrain layers; both the side rays and the overlap in DestroyDirt only
    /// see colliders on these layers.
    /// </summary>
    int neighborLayermask = (1 << SkullptorScript.LAYER_MISC_TERRAIN) | (1 << SkullptorScript.LAYER_GROUND) | (1 << SkullptorScript.LAYER_WALL);

    /// <summary>
    /// Seconds the damage flash lasts; flashAmount is the _FlashAmount value it sets.
    /// </summary>
    float flashSpeed = 0.05f;
    float flashAmount = 0.5f;

    public GameObject dirtFragments;

    public GameObject flufObject;
    GameObject myFluf;

    void Awake()
    {
        myAnim = GetComponent<Animator>();
        openSides = new bool[4];
        // About one tile in twenty gets a fluf, parented to the tile's parent rather than the
        // tile, so Destroy(gameObject) does not take it along.
        if(Random.Range(0, 20) == 0)
        {
            myFluf = Instantiate(flufObject, transform.position, Quaternion.identity);
            myFluf.transform.parent = transform.parent;
        }
    }

    //Wait until Level Map is ready
    void Start()
    {
        StartCoroutine(WaitForFirstCheck());
    }

    IEnumerator WaitForFirstCheck()
    {
        // Polls once per frame, so the first side scan runs only after the level map is ready.
        while(!SkullptorScript.theSkullptor.levelManager.levelMap.ready)
        {
            yield return null;
        }
        CheckSides();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Damage scales with impact speed; under 25 units the result is below 1 and GetDamaged
        // ignores it.
        float fDamage = col.relativeVelocity.magnitude/damagePoint;
        // Collisions with the atmosphere layer deal no damage.
        if(col.collider.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE)
        {
            GetDamaged(fDamage);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.GetComponent<EnergyFormBase>())
        {
            // An energy form deals twice its forceGrade.
            GetDamaged(col.GetComponent<EnergyFormBase>().forceGrade*2);
        }
        else if(col.GetComponent<EnviroExplosionScript>())
        {
            Debug.Log("Explosion hit dirt.");
            // The int overload returns 5 to 9.
            GetDamaged(Random.Range(5, 10));
        }
    }


    public void GetDamaged(float damage)
    {
        // Hits under 1 are discarded entirely: no hp loss, flash or sound.
        if(damage >= 1)
        {
            hp -= damage;
            // Only hits of 3 or more throw 1 to 3 chunks and play the terrain damage sound;
            // smaller ones just flash.
            if(damage >= 3)
            {
                ThrowChunks(1,3);
                SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxTerrainDamage);
            }
            StartCoroutine(DamageFlash());
            if (hp <= 0)
            {
                DestroyDirt();
            }
            else
            {
                // The animator gets the remaining fraction, e.g. 30 hp hit for 10 leaves 20/30 ≈
                // 0.67.
                myAnim.SetFloat("HP", hp/maxHp);
            }
        }
    }
    
    public void DestroyDirt()
    {
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxBranchBreak);
        SkullptorScript.theSkullptor.ShakeCamera(0.15f, 0.5f);

        // Collects terrain colliders in the 2x2 square centred on this tile, covering the direct
        // and diagonal neighbours, and has each dirt or road tile among them rescan its sides.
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

        // The fragments are tinted from myColors, so it needs at least three entries.
        dirtFragments = Instantiate(dirtFragments, transform.position, Quaternion.identity);
        dirtFragments.GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", myColors[0]);
        dirtFragments.GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", myColors[1]);
        dirtFragments.GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", myColors[2]);
        dirtFragments.GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", myColors[2]);


        Destroy(gameObject);
    }


    void ThrowChunks(int min, int max)
    {
        // The int Range excludes its upper bound, so max+1 makes max reachable: (1,3) gives 1, 2
        // or 3 chunks.
        int chunkNum = Random.Range(min, max+1);
        for (int i = 0; i < chunkNum; i++)
        {
            Chunk();
        }
    }
    void Chunk()
    {
        // Picks a random point inside the tile's footprint, sized by localScale and centred on its
        // position.
        float xPos = Random.Range(transform.position.x - transform.localScale.x/2, transform.position.x + transform.localScale.x/2);
        float yPos = Random.Range(transform.position.y - transform.localScale.y/2, transform.position.y + transform.localScale.y/2);
        Component myChunk  = Instantiate(chunk,  new Vector3(xPos, yPos, transform.position.z), Quaternion.identity);
        SpriteRenderer chunkRenderer = myChunk.gameObject.GetComponent<SpriteRenderer>();
        chunkRenderer.sortingLayerName = "Splinters";

        myChunk.GetComponent<BitsDancerScript>().bitColors = myColors;
        // Random push, each component from -100 to 99.
        myChunk.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)));
    }

    //Call these after a new block is created
    public void CallCheckSides()
    {
        StartCoroutine(CallCheckSidesDelay());
    }

    IEnumerator CallCheckSidesDelay()
    {
        // Waits at least one frame, so a tile destroyed this frame is gone before the rays are
        // cast.
        yield return new WaitForSeconds(0.001f);

        CheckSides();
    }
    
    void CheckSides()
    {
        // Rays of length 1 from the centre; only colliders with a dirt or road component count.
        RaycastHit2D[] topCheck = Physics2D.RaycastAll(transform.position, Vector2.up, 1f, neighborLayermask);
        //Checking for dirt and roads through top raycast
        bool foundBlock = false;
        foreach (RaycastHit2D co in topCheck)
        {
            if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
            {
                // A matching root means the hit is this tile itself or part of its own hierarchy,
                // so it is skipped.
                if(co.transform.root != transform.root)
                {
                    openSides[SIDE_TOP] = true;
                    foundBlock = true;
                    break;
                }
            }
        }
        // Resetting when nothing is found lets a side turn false again after its neighbour is
        // removed.
        if(!foundBlock)
        {
            openSides[SIDE_TOP] = false;
        }

        //Checking for dirt and roads through left raycast
        foundBlock = false;
        RaycastHit2D[] leftCheck = Physics2D.RaycastAll(transform.position, Vector2.left, 1f, neighborLayermask);
        foreach (RaycastHit2D co in leftCheck)
        {
            if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
            {
                if(co.transform.root != transform.root)
                {
                    openSides[SIDE_LEFT] = true;
                    foundBlock = true;
                    break;
                }
            }
        }
        if(!foundBlock)
        {
            openSides[SIDE_LEFT] = false;
        }

        //Checking for dirt and roads through right raycast
        foundBlock = false;
        RaycastHit2D[] rightCheck = Physics2D.RaycastAll(transform.position, Vector2.right, 1f, neighborLayermask);
        foreach (RaycastHit2D co in rightCheck)
        {
            if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
            {
                if(co.transform.root != transform.root)
                {
                    openSides[SIDE_RIGHT] = true;
                    foundBlock = true;
                    break;
                }
            }
        }
        if(!foundBlock)
        {
            openSides[SIDE_RIGHT] = false;
        }

        //Checking for dirt and roads through bottom raycast
        RaycastHit2D[] bottomCheck = Physics2D.RaycastAll(transform.position, Vector2.down, 1f, neighborLayermask);
        foundBlock = false;
        foreach (RaycastHit2D co in bottomCheck)
        {
            if(co.transform.gameObject.GetComponent<DirtBlockScript>() || co.transform.gameObject.GetComponent<RoadScript>())
            {
                if(co.transform.root != transform.root)
                {
                    openSides[SIDE_BOTTOM] = true;
                    foundBlock = true;
                    break;
                }
            }
        }
        if(!foundBlock)
        {
            openSides[SIDE_BOTTOM] = false;
        }

        //Setting animator bools based on possible actions.
        myAnim.SetBool("OpenTop", openSides[SIDE_TOP]);
        myAnim.SetBool("OpenLeft", openSides[SIDE_LEFT]);
        myAnim.SetBool("OpenRight", openSides[SIDE_RIGHT]);
        myAnim.SetBool("OpenBottom", openSides[SIDE_BOTTOM]);
    }

    /// <summary>
    /// Sets the shader flash for flashSpeed seconds, then back to 0; each hit starts its own
    /// coroutine.
    /// </summary>
    IEnumerator DamageFlash()
    {
        //Get sprite renderer
        GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", flashAmount); 
        yield return new WaitForSeconds(flashSpeed);
        GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0); 
    }   
}
