/*
 * Runs a mushroom hazard that marks itself as a map hazard, shows its red or blue and floor or
 * wall form through animator triggers, and registers with the terrain at its root position. Awake
 * fixes the spore bounds and spawn offsets that later spawns use, then starts an idle spore loop
 * that lasts until the object is destroyed. Collisions record who last hit it, then either splat
 * it on a fast hit or push the hitter away and shed spores. Splat sprays shards, spawns an
 * explosion credited to lastHitter for red mushrooms only, leaves a corpse and destroys the
 * object.
 */
using System.Collections;
using UnityEngine;

public class MushroomScript : MonoBehaviour
{
    /// <summary>
    /// Compared with the squared relative speed, so 60 splats above a speed of about 7.75; a
    /// relative velocity of (6, 5) gives 61 and splats.
    /// </summary>
    public float splatPoint = 60f;
    public float explosionForce = 100f;
    /// <summary>
    /// Awake lowers this to 2000 for red mushrooms, so only blue ones push with 3000.
    /// </summary>
    private float bounceForce = 3000f;
    public Color[] myColors;
    public Color[] sporeColors;
    public GameObject explosion;
    private Animator myAnim;
    public bool blue;
    public bool wall = false;
    /// <summary>
    /// Spawn offsets from the mushroom's position: wall mushrooms use X of -0.4 or 0.4 and Y of 0,
    /// floor ones X of 0 and Y of 1. Y also sets the top-bounce height and margin.
    /// </summary>
    private float spriteSizeAdjX;
    private float spriteSizeAdjY = 1f;
    private float sporeBoundLeft;
    private float sporeBoundRight;
    public bool left = false;
    public GameObject myCorpse;
    public Transform deathShard;
    private MapLocatonUpdaterScript myLocation;

    /// <summary>
    /// Causer of the red explosion; it keeps its old value when a beetle out of control with no
    /// lastAttacker hits.
    /// </summary>
    public SteadyBeetCon lastHitter;

    // Physics interactions
    Vector3 lastPosition;

    void Awake()
    {
        myAnim = GetComponent<Animator>();
        myLocation = GetComponent<MapLocatonUpdaterScript>();
        myLocation.amHazard = true;

        if (blue == false)
        {
            bounceForce = 2000f;
            myAnim.SetTrigger("Red");
        }
        else
        {
            myAnim.SetTrigger("Blue");
        }

        if (wall == true)
        {
            spriteSizeAdjY = 0;
            if (left == true)
            {
                myAnim.SetTrigger("Left");
                spriteSizeAdjX = -.4f;
                // Left wall: spores span one unit in from the left edge to 0.2 left of centre;
                // with x 10 and extents 2 that is 9 to 9.8.
                sporeBoundLeft = transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x + 1f;
                sporeBoundRight = transform.position.x - .2f;
            }
            else
            {
                myAnim.SetTrigger("Right");
                spriteSizeAdjX = .4f;
                sporeBoundLeft = transform.position.x + .2f;
                sporeBoundRight = transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x - 1f;
            }
        }
        else
        {
            spriteSizeAdjX = 0;
            spriteSizeAdjY = 1f;
            // Floor: spores span the sprite width less one unit each side; with x 10 and extents 2
            // that is 9 to 11.
            sporeBoundLeft = transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x + 1f;
            sporeBoundRight = transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x - 1f;
        }

        StartCoroutine(IdleSpore());

        // Only the first collider whose root has a TerrainScript gets this mushroom as
        // attMushroom.
        Collider2D[] colliderList = Physics2D.OverlapPointAll(transform.root.position);

        foreach (Collider2D col in colliderList)
        {
            if (col.transform.root.gameObject.GetComponent<TerrainScript>() != null)
            {
                col.transform.root.gameObject.GetComponent<TerrainScript>().attMushroom = this;
                break;
            }
        }

        StartCoroutine(FixAnimUpdate());
    }

    IEnumerator FixAnimUpdate()
    {
        yield return new WaitForSeconds(1f);
        myAnim.updateMode = AnimatorUpdateMode.Normal;
    }

    IEnumerator IdleSpore()
    {
        // Waits 5 to 20 seconds, drops one or two spores because the int upper bound 3 is
        // excluded, then restarts itself.
        yield return new WaitForSeconds(Random.Range(5f, 20f));
        int randCheck = Random.Range(1, 3);

        for (int i = 0; i < randCheck; i++)
        {
            DropSpore();
        }

        StartCoroutine(IdleSpore());
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<EnergyFormBase>() != null)
        {
            // Grade 2 or more splats; weaker forms only play a hit animation, chosen by side on
            // floor mushrooms, with HitTop when X is exactly equal.
            if (col.GetComponent<EnergyFormBase>().forceGrade >= 2)
            {
                Splat();
            }
            else
            {
                if (wall == false)
                {
                    if (col.transform.position.x < transform.position.x)
                    {
                        myAnim.SetTrigger("HitLeft");
                    }
                    else if (col.transform.position.x > transform.position.x)
                    {
                        myAnim.SetTrigger("HitRight");
                    }
                    else
                    {
                        myAnim.SetTrigger("HitTop");
                    }
                }
                else
                {
                    myAnim.SetTrigger("Hit");
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        Vector2 relVect = col.relativeVelocity;
        if (col.transform.root.GetComponent<SteadyBeetCon>() != null)
        {
            SteadyBeetCon attacker = col.transform.root.GetComponent<SteadyBeetCon>();

            // Credit goes to a controlled beetle itself, otherwise to its last attacker, so a
            // knocked beetle passes blame on.
            if (attacker.inControl == true)
            {
                lastHitter = attacker;
            }
            else
            {
                if (attacker.lastAttacker != null)
                {
                    lastHitter = attacker.lastAttacker;
                }
            }
        }

        if (relVect.sqrMagnitude > splatPoint)
        {
            Splat();
        }
        else
        {
            Vector2 bounceVect = Vector2.zero;
            if (wall == true)
            {
                myAnim.SetTrigger("Hit");
            }
            // Top bounce needs the hitter above by spriteSizeAdjY and within the half-width less
            // spriteSizeAdjY; a floor mushroom at (10, 0) with extents 2 needs y above 1 and x
            // between 9 and 11. Anything else is pushed sideways away from centre.
            if (col.transform.position.y > transform.position.y + (spriteSizeAdjY) &&
                col.transform.position.x < transform.position.x + (GetComponent<SpriteRenderer>().bounds.extents.x - (spriteSizeAdjY)) &&
                col.transform.position.x > transform.position.x - (GetComponent<SpriteRenderer>().bounds.extents.x - (spriteSizeAdjY)))
            {
                // top bounce
                if (wall == false)
                {
                    myAnim.SetTrigger("HitTop");
                }
                bounceVect = new Vector2(0, bounceForce);
            }
            else
            {
                if (col.transform.position.x < transform.position.x)
                {
                    if (wall == false)
                    {
                        myAnim.SetTrigger("HitLeft");
                    }
                    bounceVect = new Vector2(-bounceForce, 0);
                }
                else
                {
                    if (wall == false)
                    {
                        myAnim.SetTrigger("HitRight");
                    }
                    bounceVect = new Vector2(bounceForce, 0);
                }
            }

            // Apply bounce physics to thing that hit the mushroom
            Transform hitTransform = col.collider.transform.root;
            // Beetles in either flip stance get no push, but spores still drop.
            if (hitTransform.GetComponent<Rigidbody2D>() != null)
            {
                bool allowForce = true;
                if (hitTransform.GetComponent<SteadyBeetCon>() != null)
                {
                    if (hitTransform.GetComponent<SteadyBeetCon>().currentStance == SteadyBeetCon.STANCE_FLIP_DOWN ||
                        hitTransform.GetComponent<SteadyBeetCon>().currentStance == SteadyBeetCon.STANCE_FLIP_UP)
                    {
                        allowForce = false;
                    }
                }
                if (allowForce == true)
                {
                    hitTransform.GetComponent<Rigidbody2D>().AddForce(bounceVect);
                }
            }

            int randCheck = Random.Range(1, 4);

            for (int i = 0; i < randCheck; i++)
            {
                DropSpore();
            }
        }
    }

    public void Splat()
    {
        // Five to fourteen shards, since the int upper bound is excluded.
        int shardCount = Random.Range(5, 15);

        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxFruitSplat);

        for (int i = 0; i < shardCount; i++)
        {
            DeathShard();
        }

        if (blue == false)
        {
            GameObject expClone = Instantiate(explosion, new Vector2(transform.position.x + spriteSizeAdjX, transform.position.y + spriteSizeAdjY), Quaternion.identity);
            expClone.GetComponent<EnviroExplosionScript>().causer = lastHitter;
        }

        Instantiate(myCorpse, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    private void DropSpore()
    {
        // Spores reuse the deathShard prefab with spore colours, spawn at a random X inside the
        // bounds, and get no added force.
        float xPos = Random.Range(sporeBoundLeft, sporeBoundRight);

        Transform spore = Instantiate(deathShard, new Vector2(xPos, transform.position.y + spriteSizeAdjY), Quaternion.identity);
        spore.GetComponent<BitsDancerScript>().bitColors = sporeColors;
        spore.GetComponent<BitsDancerScript>().shiftTime = 1.5f;
    }

    private void DeathShard()
    {
        // Each shard gets a random push of -1000 to 999 on each axis.
        Transform spore = Instantiate(deathShard, new Vector2(transform.position.x + spriteSizeAdjX, transform.position.y + spriteSizeAdjY), Quaternion.identity);
        spore.GetComponent<BitsDancerScript>().bitColors = myColors;
        spore.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000, 1000), Random.Range(-1000, 1000)));
    }
}
