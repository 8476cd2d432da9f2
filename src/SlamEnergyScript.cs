/*
 * Runs a downward slam hitbox for its owner, bossScript, with the same lifecycle as the launch
 * form. Enabling resets the lifespan, captures the facing and starts the Animator and BeginLife.
 * Disabling forgets which roots were hit. HitVictem drives beetles, throwables, crystals and loose
 * rigidbodies toward myOrient and downward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class SlamEnergyScript : EnergyFormBase
{
    private void OnEnable()
    {
        // Reset from the base lifespan on every activation.
        this.myLifespan = this.lifespan;
        base.StartCoroutine("BeginLife");
        // Facing is fixed per activation, so each hit of one slam uses the same horizontal sign.
        this.myOrient = this.bossScript.theOrienter;
        base.GetComponent<Animator>().SetInteger("AttackShape", this.forceShape);
        base.GetComponent<Animator>().SetInteger("AttackPower", this.forceGrade);
        base.GetComponent<Animator>().SetTrigger("AttackStarted");
    }

    private void OnDisable()
    {
        this.hitList.Clear();
    }

    public override void HitVictem(Collider2D col)
    {
        // BarrierReflex colliders and feeler-layer colliders produce no effect at all.
        if (col.GetComponent<BarrierReflex>() == null && col.gameObject.layer != SkullptorScript.LAYER_FEELER)
        {
            Transform hitRoot = col.transform.root;
            // Example: a grounded owner at healthPercent 0.5 with currentDamage 0.4 gives 1 + 0.2
            // = 1.2. An airborne owner uses 0.5 before any stance adjustment.
            float knockScale = 1f;
            if (!this.bossScript.feetOnGround)
            {
                knockScale = 0.5f;
            }
            else if (this.bossScript.healthPercent <= 0.5f)
            {
                knockScale += this.bossScript.currentDamage / 2f;
            }
            SteadyBeetCon victim = hitRoot.GetComponent<SteadyBeetCon>();
            if (victim != null)
            {
                if (!this.hitList.Contains(hitRoot))
                {
                    this.hitList.Add(hitRoot);
                    // slamResist alone selects the weak type 1 attack, with no health check, so a
                    // resistant beetle never takes the real slam.
                    if (victim.slamResist)
                    {
                        victim.ApplyAttack(1, 0, 0.5f, 0.5f, new Vector2((float)this.myOrient, -1f), this.bossScript, true);
                    }
                    else
                    {
                        // In these four stances, a grade 0 slam does nothing and a higher grade
                        // adds 0.5, so an airborne 0.5 becomes 1.0.
                        if (victim.currentStance == SteadyBeetCon.STANCE_COMET || victim.currentStance == SteadyBeetCon.STANCE_HOOK || victim.currentStance == SteadyBeetCon.STANCE_FLIP_DOWN || victim.currentStance == SteadyBeetCon.STANCE_FLIP_UP)
                        {
                            if (this.forceGrade == 0)
                            {
                                knockScale = 0f;
                            }
                            else
                            {
                                knockScale += 0.5f;
                            }
                        }
                        // When knockScale is zero, no attack or flash happens, yet the beetle is
                        // already in hitList and cannot be hit again this activation.
                        if (knockScale > 0f)
                        {
                            victim.ApplyAttack(0, this.forceGrade, knockScale, 0f, new Vector2((float)this.myOrient, -1f), this.bossScript, true);
                            this.bossScript.SpawnHitFlash(this.forceGrade, (col.transform.position + base.transform.position) / 2f);
                        }
                    }
                }
            }
            else if (hitRoot.GetComponent<ThrowableScript>() != null)
            {
                if (!this.hitList.Contains(hitRoot))
                {
                    ThrowableScript throwable = hitRoot.GetComponent<ThrowableScript>();
                    this.hitList.Add(hitRoot);
                    throwable.launcherLayer = base.transform.root.gameObject.layer;
                    // Throwables get attack type 0 with the downward direction and are recorded
                    // before being thrown, so they are thrown at most once per activation.
                    throwable.GetThrown(0, this.forceGrade, knockScale, 0f, new Vector2((float)this.myOrient, -1f), this.bossScript);
                    this.bossScript.SpawnHitFlash(this.forceGrade, (col.transform.position + base.transform.position) / 2f);
                }
            }
            else
            {
                // Crystals return early and are never recorded, so repeated calls keep hitting
                // them.
                if (hitRoot.GetComponent<EnduranceCrystalScript>())
                {
                    hitRoot.GetComponent<EnduranceCrystalScript>().HitCrystal(this.forceGrade);
                    return;
                }
                // The fixed force of 1000 sideways and 1000 downward ignores knockScale.
                // Bugsplosion-layer roots are skipped.
                if (hitRoot.GetComponent<Rigidbody2D>() != null && hitRoot.gameObject.layer != SkullptorScript.LAYER_BUGSPLOSION)
                {
                    hitRoot.GetComponent<Rigidbody2D>().AddForce(new Vector2((float)(this.myOrient * 1000), -1000f));
                }
            }
        }
    }

    public void HitHado(HadoScript theHado)
    {
        // Strength: 0.1 at grade 0 or below, 0.2 at grade 1, 0.3 at grade 2 and above.
        float bounceStrength = 0.1f;
        if (this.forceGrade >= 2)
        {
            bounceStrength = 0.3f;
        }
        else if (this.forceGrade > 0)
        {
            bounceStrength = 0.2f;
        }
        Vector2 bounceDir = new Vector2((float)this.myOrient, -1f);
        // A crouching owner sends the hado flat along myOrient instead of downward.
        if (this.bossScript.currentStance == SteadyBeetCon.STANCE_CROUCHING)
        {
            bounceDir = new Vector2((float)this.myOrient, 0f);
        }
        theHado.HadoBounce(bounceDir, bounceStrength, this.bossScript);
    }

    private IEnumerator BeginLife()
    {
        float timer = 0f;
        while (timer < this.myLifespan)
        {
            // Time advances only while the owner lacks stickingFriction. Past a quarter of the
            // lifespan, friction also freezes the Animator until it clears.
            if (!this.bossScript.stickingFriction)
            {
                timer += Time.deltaTime;
                base.GetComponent<Animator>().enabled = true;
            }
            else if (timer >= this.myLifespan / 4f)
            {
                base.GetComponent<Animator>().enabled = false;
            }
            yield return null;
        }
        this.Dissipate();
        yield break;
    }

    public float myLifespan;

    private int myOrient;

    private List<Transform> hitList = new List<Transform>();
}
