using UnityEngine;

/// <summary>
/// A fruit that drops out of leaf clusters. It is a throwable prop: falling or thrown, it hits the
/// beetles it lands on. It bursts into shards when it strikes something hard enough, when a
/// strong energy form hits it, or when an explosion catches it.
/// </summary>
public class FruitScript : ThrowableScript
{
    public Transform deathShard;

    /// <summary>
    /// Compared against the squared impact speed, so 100 means a relative speed of 10.
    /// </summary>
    public float splatPoint = 100f;

    bool splatted;

    void Awake()
    {
        GetSpriteSize(GetComponent<SpriteRenderer>());
        myLocation = GetComponent<MapLocatonUpdaterScript>();
        myLocation.amHazard = true;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Transform hitThing = col.collider.transform.root;
        if (hitThing.GetComponent<SteadyBeetCon>() != null)
        {
            SteadyBeetCon hitBeet = hitThing.GetComponent<SteadyBeetCon>();
            if (thrown)
            {
                // The thrower and anything on the launcher's layer are spared.
                if (hitBeet != thrower && hitBeet.gameObject.layer != launcherLayer && col.relativeVelocity.magnitude >= 0.5f)
                {
                    int hitPart = 1;
                    float throwForce = 1f;
                    // Landing on a beetle from above hits twice as hard.
                    if (col.relativeVelocity.y <= -0.25f)
                    {
                        hitPart = 0;
                        throwForce = 2f;
                    }
                    if (hitBeet.currentStance == SteadyBeetCon.STANCE_BRACING)
                    {
                        GetComponent<Rigidbody2D>().velocity *= -2f;
                    }
                    else
                    {
                        hitBeet.ApplyAttack(hitPart, 3, throwForce, col.relativeVelocity.magnitude, GetComponent<Rigidbody2D>().velocity, thrower, false);
                    }
                }
            }
            else
            {
                // A beetle touching a resting fruit is credited with its next flight.
                thrower = hitBeet;
            }
        }

        if (col.relativeVelocity.sqrMagnitude > splatPoint)
        {
            Splat();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<EnergyFormBase>() != null)
        {
            if (col.GetComponent<EnergyFormBase>().forceGrade >= 2)
            {
                Splat();
            }
        }
        else if (col.GetComponent<EnviroExplosionScript>())
        {
            Splat();
        }
    }

    public void Splat()
    {
        if (splatted)
        {
            return;
        }
        splatted = true;
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxFruitSplat);
        // 5 to 9 shards.
        int shardCount = Random.Range(5, 10);
        for (int i = 0; i < shardCount; i++)
        {
            DeathShard();
        }
        Destroy(gameObject);
    }

    void DeathShard()
    {
        BitsDancerScript shard = Instantiate(deathShard, transform.position, Quaternion.identity).GetComponent<BitsDancerScript>();
        shard.bitColors = myColors;
        shard.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000, 1000), Random.Range(-1000, 1000)));
    }
}
