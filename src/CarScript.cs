/*
 * A throwable car or truck hazard loses hit points from hard collisions, beetle-explosion triggers
 * and environmental explosions. It drives animator parameters for damage level, grounding and
 * movement direction, and burns down on its own once low. Fast impacts hurt both the car and any
 * beetle other than the thrower, while slow contact with a beetle records that beetle as the
 * thrower. TakeDamage passes all damage through a half-second cooldown, sets the car on fire at 4
 * HP or below, and calls Explode at zero. Explode spawns shards, a corpse and an explosion
 * credited to the thrower, then destroys the car.
 */
using System.Collections;
using UnityEngine;

public class CarScript : ThrowableScript
{
    public Transform deathShard;

    public GameObject lilSplosion;

    public GameObject bigSplosion;

    public GameObject carCorpse;

    public GameObject truckCorpse;

    public int hitPoints = 10;

    public bool isTruck;

    public float explosionForce = 100f;

    private Animator myAnim;

    /// <summary>
    /// Offset added to the transform position when spawning shards, the corpse and the explosion;
    /// it starts at zero and is not reassigned in this class.
    /// </summary>
    private Vector3 artCenter = Vector2.zero;

    private Rigidbody2D myBody;

    /// <summary>
    /// The x scale captured in Awake. A positive value selects the branch where positive x velocity
    /// counts as forward.
    /// </summary>
    private float theOrienter;

    private int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND;

    private int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL;

    private int enviroLayerCheck = 1 << SkullptorScript.LAYER_HAZARD;

    private int beetLayerCheck = 1 << SkullptorScript.LAYER_BUG;

    private int miscTerrLayerCheck = 1 << SkullptorScript.LAYER_MISC_TERRAIN;

    private int myGroundLayermask;

    private bool grounded = true;

    private bool damageCooling;

    private bool onFire;

    /// <summary>
    /// Speed needed for movement to count as backward, or as forward when the car faces left.
    /// Forward motion when facing right only needs to pass 0.01.
    /// </summary>
    private float horzMovementThresh = 0.5f;

    private void Awake()
    {
        theOrienter = base.transform.localScale.x;
        myBody = GetComponent<Rigidbody2D>();
        myAnim = GetComponent<Animator>();
        GetSpriteSize(GetComponent<SpriteRenderer>());
        myLocation = GetComponent<MapLocatonUpdaterScript>();
        myLocation.amHazard = true;
        // Combined mask used by the ground linecast in FixedUpdate.
        myGroundLayermask = (groundLayerCheck | wallLayerCheck | enviroLayerCheck | beetLayerCheck | miscTerrLayerCheck);
    }

    private void Start()
    {
        // A car placed with 4 or fewer hit points starts out already burning.
        if (hitPoints <= 4)
        {
            StartFire();
        }
    }

    /// <summary>
    /// Each pass waits 10 to 20 seconds, deals 1 damage, and schedules the next pass while HP stays
    /// at 4 or below. The chain stops once HP reaches zero, because TakeDamage has then called
    /// Explode. A tick that lands inside the damage cooldown is lost.
    /// </summary>
    private IEnumerator FireDamage()
    {
        yield return new WaitForSeconds(Random.Range(10f, 20f));
        if (hitPoints <= 4)
        {
            TakeDamage(1);
            if (hitPoints <= 0)
            {
                yield break;
            }
            else
            {
                StartCoroutine("FireDamage");
            }
        }
    }

    private void Update()
    {
        // Because hitPoints is an int, 9 and above map to 3, 5 to 8 map to 2, and 4 or less maps
        // to 1.
        if (hitPoints > 8.5f)
        {
            myAnim.SetFloat("HP", 3f);
        }
        else if (hitPoints > 4.5f)
        {
            myAnim.SetFloat("HP", 2f);
        }
        else
        {
            myAnim.SetFloat("HP", 1f);
        }
    }

    private void FixedUpdate()
    {
        // A horizontal probe 0.6 units wide, centred 0.6 units below the pivot.
        Vector2 start = new Vector2(base.transform.position.x - 0.3f, base.transform.position.y - 0.6f);
        Vector2 end = new Vector2(base.transform.position.x + 0.3f, base.transform.position.y - 0.6f);
        Debug.DrawLine(start, end);
        if (Physics2D.Linecast(start, end, myGroundLayermask).collider != null)
        {
            // Landing runs only on the change from airborne to grounded, not on every frame spent
            // grounded.
            if (!grounded)
            {
                Landing(myBody.velocity.y);
            }
        }
        else
        {
            myAnim.SetBool("Grounded", false);
            grounded = false;
        }
        if (theOrienter > 0f)
        {
            if (myBody.velocity.x > 0.01f)
            {
                myAnim.SetBool("MovingForward", true);
                myAnim.SetBool("MovingBackward", false);
            }
            else if (myBody.velocity.x < 0f - horzMovementThresh)
            {
                myAnim.SetBool("MovingBackward", true);
                myAnim.SetBool("MovingForward", false);
            }
            else
            {
                myAnim.SetBool("MovingBackward", false);
                myAnim.SetBool("MovingForward", false);
            }
        }
        else if (myBody.velocity.x < 0f - horzMovementThresh)
        {
            myAnim.SetBool("MovingForward", true);
            myAnim.SetBool("MovingBackward", false);
        }
        else if (myBody.velocity.x > horzMovementThresh)
        {
            myAnim.SetBool("MovingBackward", true);
            myAnim.SetBool("MovingForward", false);
        }
        else
        {
            myAnim.SetBool("MovingBackward", false);
            myAnim.SetBool("MovingForward", false);
        }
    }

    private void Landing(float landingForce)
    {
        // landingForce is the vertical velocity, so falling faster than 1 fires HitGround. For
        // example, -3 becomes 3, which is greater than 1.
        if (landingForce * -1f > 1f)
        {
            myAnim.SetTrigger("HitGround");
        }
        myAnim.SetBool("Grounded", true);
        grounded = true;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        Transform hitRoot = col.collider.transform.root;
        // A death barrier removes the car outright, with no explosion, shards or corpse.
        if (col.gameObject.GetComponent<InstantDeathBarrierScript>())
        {
            Object.Destroy(base.gameObject);
        }
        else
        {
            // A squared speed of 100 is a relative speed of 10. Slower contact only records the
            // beetle as thrower and deals no damage.
            if (!(col.relativeVelocity.sqrMagnitude >= 100f))
            {
                if (hitRoot.GetComponent<SteadyBeetCon>() != null)
                {
                    thrower = hitRoot.GetComponent<SteadyBeetCon>();
                }
                return;
            }
            float impactSqrSpeed = col.relativeVelocity.sqrMagnitude;
            if (hitRoot.GetComponent<SteadyBeetCon>() != null)
            {
                if (hitRoot.GetComponent<SteadyBeetCon>() != thrower)
                {
                    SteadyBeetCon hitBeetle = hitRoot.GetComponent<SteadyBeetCon>();
                    float hazardScaling = 1f;
                    // Beetles on the launcher's layer and near-zero relative speeds are skipped.
                    if (hitBeetle.gameObject.layer != launcherLayer && col.relativeVelocity.magnitude >= 0.5f)
                    {
                        int attackType = 1;
                        // When the car comes down onto the beetle, the attack type switches to 0
                        // and the hazard scaling doubles.
                        if (col.relativeVelocity.y <= -0.25)
                        {
                            attackType = 0;
                            hazardScaling = 2f;
                        }
                        if (hitBeetle.currentStance == SteadyBeetCon.STANCE_BRACING)
                        {
                            // A bracing beetle throws the car back at twice its speed, reversed.
                            GetComponent<Rigidbody2D>().velocity *= -2f;
                        }
                        else if (!hitBeetle.stickingFriction)
                        {
                            hitBeetle.ApplyAttack(attackType, 3, hazardScaling, col.relativeVelocity.magnitude, GetComponent<Rigidbody2D>().velocity, thrower, false);
                        }
                    }
                }
            }
            // Damage is the squared speed divided by 1000, rounded up. For example, speed 10 gives
            // 100/1000, which rounds up to 1, and speed 40 gives 1600/1000, which rounds up to 2.
            // This applies to every fast impact, including against the thrower or plain terrain.
            TakeDamage(Mathf.CeilToInt(impactSqrSpeed / 1000f));
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == SkullptorScript.LAYER_BUGSPLOSION)
        {
            // The energy form's forceGrade is used directly as the damage amount.
            int num = 0;
            GameObject gameObject = col.gameObject;
            if (gameObject.GetComponent<EnergyFormBase>())
            {
                num = gameObject.GetComponent<EnergyFormBase>().forceGrade;
                TakeDamage(num);
            }
        }
        else if (col.gameObject.GetComponent<EnviroExplosionScript>())
        {
            // The integer Random.Range excludes its maximum, so this deals 4 to 6 damage.
            int damAmount = Random.Range(4, 7);
            TakeDamage(damAmount);
        }
    }

    private IEnumerator DamageCooldown()
    {
        damageCooling = true;
        yield return new WaitForSeconds(0.5f);
        damageCooling = false;
    }

    public void TakeDamage(int damAmount)
    {
        // Hits that arrive within 0.5 seconds of the last accepted hit are dropped entirely.
        if (!damageCooling)
        {
            StartCoroutine(DamageCooldown());
            hitPoints -= damAmount;
            if (hitPoints > 0)
            {
                if (hitPoints <= 4)
                {
                    StartFire();
                }
                // This raw value lasts only until the next Update replaces it with the banded 1, 2
                // or 3.
                myAnim.SetFloat("HP", hitPoints);
            }
            else
            {
                Explode();
            }
        }
    }

    private void StartFire()
    {
        // The onFire flag keeps a second FireDamage chain from starting when damage arrives while
        // the car is already burning.
        if (!onFire)
        {
            onFire = true;
            StartCoroutine("FireDamage");
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        // A burning car sets fire to beetles touching its triggers. Feeler and beetle-explosion
        // colliders are ignored, as are beetles that are already burning.
        if (hitPoints <= 4)
        {
            SteadyBeetCon hitBeetle = col.transform.root.GetComponent<SteadyBeetCon>();
            if (hitBeetle != null && col.gameObject.layer != SkullptorScript.LAYER_FEELER && col.gameObject.layer != SkullptorScript.LAYER_BUGSPLOSION && !hitBeetle.statusActive[(int)SteadyBeetCon.STATUSSES.fire])
            {
                hitBeetle.SetStatusFire(Random.Range(2f, 5f), hitBeetle);
            }
        }
    }

    public void Explode()
    {
        // The integer range excludes 13, so 8 to 12 shards are spawned.
        int shardCount = Random.Range(8, 13);
        int i = 0;
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxFruitSplat);
        for (; i < shardCount; i++)
        {
            DeathShard();
        }
        GameObject explosion = null;
        GameObject corpse = null;
        if (isTruck)
        {
            // The corpse appears 1.75 units above the explosion point.
            corpse = Object.Instantiate(truckCorpse, base.transform.position + artCenter + new Vector3(0f, 1.75f, 0f), Quaternion.identity);
            explosion = Object.Instantiate(bigSplosion, base.transform.position + artCenter, Quaternion.identity);
        }
        else
        {
            corpse = Object.Instantiate(carCorpse, base.transform.position + artCenter + new Vector3(0f, 1.75f, 0f), Quaternion.identity);
            explosion = Object.Instantiate(lilSplosion, base.transform.position + artCenter, Quaternion.identity);
        }
        explosion.GetComponent<EnviroExplosionScript>().causer = thrower;
        // The corpse's prefab x scale is mirrored.
        corpse.transform.localScale = new Vector3(0f - corpse.transform.localScale.x, corpse.transform.localScale.y, corpse.transform.localScale.z);
        // The corpse keeps the car's velocity plus an upward kick of 50.
        corpse.GetComponent<Rigidbody2D>().velocity = myBody.velocity + new Vector2(0f, 50f);
        Object.Destroy(base.gameObject);
    }

    private void DeathShard()
    {
        BitsDancerScript shard = Object.Instantiate(deathShard, base.transform.position + artCenter, Quaternion.identity).GetComponent<BitsDancerScript>();
        shard.bitColors = myColors;
        // The force on each axis is a random integer from -1000 to 999.
        shard.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000, 1000), Random.Range(-1000, 1000)));
    }
}
