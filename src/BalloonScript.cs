/*
 * Drives a throwable balloon that drifts slowly, plays hit animations, pushes bodies it touches,
 * rebounds off other obstacles and pops into shards past a speed threshold. Awake hides the
 * collider while the balloon is below the camera's lower limit, and FixedUpdate keeps its own
 * speed low. OnCollisionEnter2D works in a fixed order: animation, then thrower bookkeeping and
 * the bracing reflection, then pushing the other body or rebounding, and finally Pop when the
 * impact is hard enough.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BalloonScript : ThrowableScript
{
    Rigidbody2D myBody;
    Animator myAnim;
    public Transform deathShard;
    public float splatPoint = 60f;
    public float explosionForce = 1000f;
    /// <summary>
    /// Force applied to a touched body, along one axis only.
    /// </summary>
    float bounceForce = 4000f;
    public GameObject balloonCorpse;


    void Awake()
    {
        // A balloon created below limitDown starts without a collider; WaitForCollider turns it
        // back on once the balloon rises to that limit.
        if (transform.position.y < SkullptorScript.theSkullptor.theCamera.limitDown)
        {
            GetComponent<CircleCollider2D>().enabled = false;
            StartCoroutine(WaitForCollider());
        }
        myAnim = GetComponent<Animator>();
        GetSpriteSize(GetComponent<SpriteRenderer>());
        myLocation = GetComponent<MapLocatonUpdaterScript>();
        myLocation.amHazard = true;
        myBody = GetComponent<Rigidbody2D>();
    }
    IEnumerator WaitForCollider()
    {
        while (transform.position.y < SkullptorScript.theSkullptor.theCamera.limitDown)
        {
            yield return null;
        }
        GetComponent<CircleCollider2D>().enabled = true;
    }
    private void FixedUpdate()
    {
        // Above a speed of about 2.45 (squared 6), velocity is cut to a sixth every physics step,
        // so a speed of 3 becomes 0.5.
        if (myBody.velocity.sqrMagnitude > 6)
        {
            myBody.velocity = myBody.velocity / 6;
        }
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        Transform target = col.collider.transform.root;
        if (col.relativeVelocity.magnitude > 1f)
        {
            // Impacts faster than 1 pick an animation: terrain layers get none, a collider within
            // 0.4 horizontally gives TopHit or BottomHit, and anything else gives SideHit.
            if (col.gameObject.layer == SkullptorScript.LAYER_WALL || col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_MISC_TERRAIN)
            {

            }
            else if (col.transform.position.x > transform.position.x - .4f && col.transform.position.x < transform.position.x + .4f)
            {
                if (col.transform.position.y > transform.position.y)
                {
                    myAnim.SetTrigger("TopHit");
                }
                else
                {
                    myAnim.SetTrigger("BottomHit");
                }

            }
            else
            {
                // Flips the sprite so a positive x scale goes with a hit from the right and a
                // negative one with a hit from the left; y and z scale are reset to 1.
                if ((transform.localScale.x > 0 && col.transform.position.x < transform.position.x) || (transform.localScale.x < 0 && col.transform.position.x > transform.position.x))
                {
                    transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
                }
                myAnim.SetTrigger("SideHit");
            }
        }

        // While thrown, a bracing beetle that is not the thrower and not on launcherLayer sends
        // the balloon back, reversed at twice its speed, if the impact is at least 0.5.
        if ((target.GetComponent<SteadyBeetCon>() != null) && thrown == true)
        {
            if (target.GetComponent<SteadyBeetCon>() != thrower)
            {
                SteadyBeetCon hitBeetle = target.GetComponent<SteadyBeetCon>();
                if (hitBeetle.gameObject.layer != launcherLayer)
                {
                    if (col.relativeVelocity.magnitude >= 0.5f)
                    {
                        if (hitBeetle.currentStance == SteadyBeetCon.STANCE_BRACING)
                        {
                            GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity * -2;
                        }
                    }
                }
            }
        }
        else if (target.GetComponent<SteadyBeetCon>() != null)
        {
            // A beetle touching a balloon that is not thrown becomes its thrower.
            thrower = target.GetComponent<SteadyBeetCon>();
        }
        if (target.GetComponent<Rigidbody2D>() != null)
        {
            // Bodies hit faster than 0.5 are pushed up if their root is more than 0.4 above the
            // balloon, otherwise sideways away from it.
            if (col.relativeVelocity.sqrMagnitude > 0.25)
            {
                if (target.position.y > transform.position.y + 0.4f)
                {
                    target.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, bounceForce));
                }
                else if (target.position.x < transform.position.x)
                {
                    target.GetComponent<Rigidbody2D>().AddForce(new Vector2(-bounceForce, 0));
                }
                else
                {
                    target.GetComponent<Rigidbody2D>().AddForce(new Vector2(bounceForce, 0));
                }
            }
        }
        else if (col.relativeVelocity.sqrMagnitude > 100)
        {
            // Against things without a body, only impacts faster than 10 rebound. The axis facing
            // a contact within 0.25 of the centre line gets half the relative velocity, mirrored
            // by side. For example, a centred contact below with relative y of -20 sets the y
            // velocity to 10.
            Vector2 colContact = col.contacts[0].point;
            Vector2 myPos = transform.position;
            if (colContact.y < myPos.y)
            {
                if (CheckVertAlignment(colContact, myPos))
                {
                    Vector2 newVel = new Vector2(GetComponent<Rigidbody2D>().velocity.x, -col.relativeVelocity.y * .5f);
                    GetComponent<Rigidbody2D>().velocity = newVel;
                }
            }
            else if (colContact.y > myPos.y)
            {
                if (CheckVertAlignment(colContact, myPos))
                {
                    Vector2 newVel = new Vector2(GetComponent<Rigidbody2D>().velocity.x, col.relativeVelocity.y * .5f);
                    GetComponent<Rigidbody2D>().velocity = newVel;
                }
            }

            if (colContact.x > myPos.x)
            {
                if (CheckHorzAlignment(colContact, myPos))
                {
                    Vector2 newVel = new Vector2(-col.relativeVelocity.x * .5f, GetComponent<Rigidbody2D>().velocity.y);
                    GetComponent<Rigidbody2D>().velocity = newVel;
                }
            }
            else if (colContact.x < myPos.x)
            {
                if (CheckHorzAlignment(colContact, myPos))
                {
                    Vector2 newVel = new Vector2(col.relativeVelocity.x * .5f, GetComponent<Rigidbody2D>().velocity.y);
                    GetComponent<Rigidbody2D>().velocity = newVel;
                }
            }
        }
        // Popping is checked after all the bounce handling, against splatPoint (60 by default).
        if (col.relativeVelocity.magnitude >= splatPoint)
        {
            Pop();
        }
    }
    private bool CheckVertAlignment(Vector2 colPoint, Vector2 myPos)
    {
        float leeway = .25f;
        if (colPoint.x < myPos.x + leeway && colPoint.x > myPos.x - leeway)
        {
            return true;
        }
        else return false;
    }
    private bool CheckHorzAlignment(Vector2 colPoint, Vector2 myPos)
    {
        float leeway = .25f;
        if (colPoint.y < myPos.y + leeway && colPoint.y > myPos.y - leeway)
        {
            return true;
        }
        else return false;
    }
    public void Pop()
    {
        Debug.Log("Ballon pop");
        // Integer Random.Range excludes its top value, so 8 to 12 shards are made.
        int shardCount = Random.Range(8, 13);

        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxFruitSplat);
        for (int i = 0; i < shardCount; i++)
        {
            DeathShard();
        }
        // The corpse is spawned at the balloon's last position before the balloon is destroyed.
        Instantiate(balloonCorpse, transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }
    void DeathShard() // shards that explode and distribute on death
    {
        Component DeathShardClone = Instantiate(deathShard, transform.position, Quaternion.identity);
        // Each shard takes the balloon's colours and a random push of -1000 to 999 on each axis.
        DeathShardClone.GetComponent<BitsDancerScript>().bitColors = myColors;
        DeathShardClone.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000, 1000), Random.Range(-1000, 1000)));
    }
}
