/*
 * Turns a thrown or knocked beetle into a projectile that damages another beetle or launches a
 * throwable on collision, using the body's velocity for both damage and direction. The root
 * SteadyBeetCon and its Rigidbody2D are cached in Awake. damageType is a shared field: steep hits
 * override it for one attack, and it is set back to 1 afterwards.
 */
using UnityEngine;

public class BugspeedCollider : MonoBehaviour 
{
    private SteadyBeetCon bossScript;
    private Rigidbody2D myBod;
    public int damageType = 1;

    void Awake()
    {
        bossScript = transform.root.GetComponent<SteadyBeetCon>();
        myBod = bossScript.GetComponent<Rigidbody2D>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if(bossScript.currentStance == SteadyBeetCon.STANCE_THROWN || bossScript.currentStance == SteadyBeetCon.STANCE_KNOCKED)
        {
            Collider2D other = col.collider;
            SteadyBeetCon attacker = bossScript;
            // Damage is credited to the beetle that last attacked this one, if any; otherwise it
            // is credited to this beetle.
            if (bossScript.lastAttacker != null) attacker = bossScript.lastAttacker;
            if (other.transform.root.gameObject.GetComponent<SteadyBeetCon>())
            {
                // Below speed 6, or against the immunity layer, nothing is applied and the method
                // returns at the later return, so a beetle contact never reaches the throwable
                // check.
                if (myBod.velocity.magnitude >= 6f && other.gameObject.layer != SkullptorScript.LAYER_IMMUNITY)
                {
                    if (other.transform.root != transform.root && bossScript.myBody.velocity.sqrMagnitude > col.rigidbody.velocity.sqrMagnitude) // velocity check stop bugspeed from double collide damage
                    {
                        SteadyBeetCon hitBeetle = other.transform.root.gameObject.GetComponent<SteadyBeetCon>();
                        bool canHit = true;

                        // A beetle cannot damage the beetle that last attacked it.
                        if(transform.root.GetComponent<SteadyBeetCon>().lastAttacker != null && transform.root.GetComponent<SteadyBeetCon>().lastAttacker == hitBeetle)
                        {
                            canHit = false;
                        }

                        if (canHit)
                        {
                            Debug.Log(string.Format("Player {0} hit player {1} with BUGSPEED.", bossScript.playerNumber, hitBeetle.playerNumber));
                            // A target in the bracing, rush, plunge, rocket, hook or comet stance
                            // takes no damage; a bracing target reflects the hit back instead.
                            if (hitBeetle.currentStance != SteadyBeetCon.STANCE_BRACING && hitBeetle.currentStance != SteadyBeetCon.STANCE_RUSH && hitBeetle.currentStance != SteadyBeetCon.STANCE_PLUNGE &&
                                hitBeetle.currentStance != SteadyBeetCon.STANCE_ROCKET && hitBeetle.currentStance != SteadyBeetCon.STANCE_HOOK && hitBeetle.currentStance != SteadyBeetCon.STANCE_COMET)
                            {
                                float myBugDmg = myBod.velocity.magnitude;

                                // Bugspeed that did not start from the ground deals half damage,
                                // so speed 8 gives 4.
                                if (!bossScript.bugspeedFromGround) myBugDmg *= 0.5f;

                                // Motion that is mostly downward (|y| more than twice |x|) selects
                                // type 0, and mostly upward selects type 3. Velocity (1, -3) gives
                                // type 0, because 3 > 2; velocity (2, -3) keeps type 1, because 3
                                // < 4.
                                if (myBod.velocity.y < 0 && Mathf.Abs(myBod.velocity.y) > Mathf.Abs(myBod.velocity.x) * 2f)
                                {
                                    damageType = 0;
                                }

                                else if (myBod.velocity.y > 0 && Mathf.Abs(myBod.velocity.y) > Mathf.Abs(myBod.velocity.x) * 2f)
                                {
                                    damageType = 3;
                                }

                                float forceMod = 1f;
                                // Stance 14 never reaches here, since this block needs stance 13
                                // or 3, so forceMod stays 1.
                                if (bossScript.currentStance == SteadyBeetCon.STANCE_ROCKET) forceMod = 0.5f;
                                other.transform.root.gameObject.GetComponent<SteadyBeetCon>().ApplyAttack(damageType, 3, forceMod, myBugDmg, myBod.velocity, attacker, true);
                                damageType = 1;
                            }

                            else if (hitBeetle.currentStance == SteadyBeetCon.STANCE_BRACING)
                            {
                                // The reflected hit is type 1 with force modifier 2, at this
                                // beetle's own speed, along the reversed velocity, and is credited
                                // to the bracing beetle.
                                bossScript.ApplyAttack(1, 3, 2f, myBod.velocity.magnitude, -myBod.velocity, hitBeetle, true);
                            }

                            // Every beetle hit that passes the checks sets interruptComHook,
                            // whether it damaged, was blocked or was reflected.
                            bossScript.interruptComHook = true;
                            return; // end collision enter
                        }
                    }
                    return;
                }
            }

            if (other.GetComponent<ThrowableScript>() != null)
            {
                // A throwable needs speed 10 or more; when launched it takes this beetle's layer
                // as its launcher layer and this beetle's velocity.
                if (myBod.velocity.magnitude >= 10f)
                {
                    ThrowableScript throwable = other.GetComponent<ThrowableScript>();

                    throwable.launcherLayer = transform.root.gameObject.layer;
                    throwable.GetThrown(1, 3, 1f, myBod.velocity.magnitude, myBod.velocity, bossScript);
                }
            }
        }
    }
}
