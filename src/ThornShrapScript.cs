/*
 * Runs one thorn shard that lives four seconds at most and acts on beetles it touches outside the
 * bugsplosion layer. Bracing or rock-powered beetles flip and double its velocity; otherwise red
 * shards kill and plain ones attack along their velocity, skipping sticking beetles. The shard is
 * destroyed after any beetle contact.
 */
using System.Collections;
using UnityEngine;

public class ThornShrapScript : MonoBehaviour
{
    public bool isRed;
    private float lifespan = 4f;

    private void Awake()
    {
        GetComponent<Animator>().SetBool("Red", isRed);
        StartCoroutine("Lifespan");
    }

    private IEnumerator Lifespan()
    {
        yield return new WaitForSeconds(lifespan);
        Destroy(gameObject);
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.collider.gameObject.layer != SkullptorScript.LAYER_BUGSPLOSION)
        {
            if (col.collider.transform.root.gameObject.GetComponent<SteadyBeetCon>() != null)
            {
                SteadyBeetCon sb = col.collider.transform.root.gameObject.GetComponent<SteadyBeetCon>();

                if (isRed == true)
                {
                    if (sb.currentStance == SteadyBeetCon.STANCE_BRACING || sb.currentPup == PowerupScript.PUP_ROCK)
                    {
                        // Reverses and doubles velocity, so (3, 0) becomes (-6, 0).
                        GetComponent<Rigidbody2D>().velocity *= -2;
                    }
                    else
                    {
                        sb.DeathNow(true, true, 1);
                    }
                }
                else
                {
                    if (sb != null)
                    {
                        if (sb.currentStance == SteadyBeetCon.STANCE_BRACING || sb.currentPup == PowerupScript.PUP_ROCK)
                        {
                            GetComponent<Rigidbody2D>().velocity *= -2;
                        }
                        else
                        {
                            if (sb.stickingFriction == false)
                            {
                                // The beetle is passed as its own attacker.
                                sb.ApplyAttack(1, 3, 2f, 1f, GetComponent<Rigidbody2D>().velocity, sb, false);
                            }
                        }
                    }
                }
                Destroy(gameObject);
            }
        }
    }
}
