/*
 * A short-lived hitbox that destroys itself after half a second. Until then it hits every
 * SteadyBeetCon other than its creator that enters, with a type 2 attack whose direction is this
 * object's current Rigidbody2D velocity.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

public class WhiplashScript : MonoBehaviour
{
    private void Start()
    {
        base.StartCoroutine(this.Lifespan());
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.root.GetComponent<SteadyBeetCon>())
        {
            SteadyBeetCon victim = col.transform.root.GetComponent<SteadyBeetCon>();
            // Feeler-layer colliders are skipped. Nothing records past victims, so each new
            // collider entry hits again.
            if (victim != this.creator && col.gameObject.layer != SkullptorScript.LAYER_FEELER)
            {
                victim.ApplyAttack(2, 0, 0.01f, 1f, base.GetComponent<Rigidbody2D>().velocity, this.creator, false);
            }
        }
    }

    private IEnumerator Lifespan()
    {
        yield return new WaitForSeconds(this.lifespan);
        UnityEngine.Object.Destroy(base.gameObject);
        yield break;
    }

    public SteadyBeetCon creator;

    private float lifespan = 0.5f;
}
