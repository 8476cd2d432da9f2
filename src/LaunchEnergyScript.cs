/*
 * Runs an upward launch hitbox for its owner, bossScript. Each enable resets the lifespan, starts
 * BeginLife and feeds shape, power and a start trigger to the Animator. Each disable clears
 * hitList, which limits beetle and throwable targets to one hit per activation. HitVictem launches
 * each struck root toward myOrient and upward, with knockback scaled by the owner's grounding,
 * health and damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class LaunchEnergyScript : EnergyFormBase
{
    private void OnEnable()
    {
        // Copied from the base lifespan on each enable, so any change to myLifespan lasts only
        // until the next activation.
        this.myLifespan = this.lifespan;
        base.StartCoroutine("BeginLife");
        // Facing is captured once per activation, so turning the owner mid-attack does not change
        // the launch direction.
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
        // Colliders with a BarrierReflex, and colliders on the feeler layer, are ignored entirely.
        if (col.GetComponent<BarrierReflex>() == null && col.gameObject.layer != SkullptorScript.LAYER_FEELER)
        {
            Transform hitRoot = col.transform.root;
            // Example: a grounded owner at healthPercent 0.4 with currentDamage 0.6 gives 1 + 0.3
            // = 1.3. An airborne owner starts at 0.5 and gets no damage bonus.
            float knockbackScale = 1f;
            if (!this.bossScript.feetOnGround)
            {
                knockbackScale = 0.5f;
            }
            else if (this.bossScript.healthPercent <= 0.5f)
            {
                knockbackScale += this.bossScript.currentDamage / 2f;
            }
            SteadyBeetCon hitBeetle = hitRoot.GetComponent<SteadyBeetCon>();
            if (hitBeetle != null)
            {
                if (!this.hitList.Contains(hitRoot))
                {
                    this.hitList.Add(hitRoot);
                    // A throw-resistant beetle with health left takes a fixed weak attack of type
                    // 1 instead of the launch, whatever the forceGrade.
                    if (hitBeetle.throwResist && hitBeetle.healthPercent > 0f)
                    {
                        hitBeetle.ApplyAttack(1, 0, 0.5f, 0.5f, new Vector2((float)this.myOrient, 1f), this.bossScript, true);
                    }
                    else
                    {
                        // Beetles in these four stances take no launch from grade 0 and take 0.5
                        // extra knockback otherwise, so 1.3 becomes 1.8.
                        if (hitBeetle.currentStance == SteadyBeetCon.STANCE_COMET || hitBeetle.currentStance == SteadyBeetCon.STANCE_HOOK || hitBeetle.currentStance == SteadyBeetCon.STANCE_FLIP_DOWN || hitBeetle.currentStance == SteadyBeetCon.STANCE_FLIP_UP)
                        {
                            if (this.forceGrade == 0)
                            {
                                knockbackScale = 0f;
                            }
                            else
                            {
                                knockbackScale += 0.5f;
                            }
                        }
                        // Zero knockback skips both the attack and the flash, but the beetle stays
                        // in hitList.
                        if (knockbackScale > 0f)
                        {
                            hitBeetle.ApplyAttack(3, this.forceGrade, knockbackScale, 0f, new Vector2((float)this.myOrient, 1f), this.bossScript, true);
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
                    throwable.GetThrown(3, this.forceGrade, knockbackScale, 0f, new Vector2((float)this.myOrient, 1f), this.bossScript);
                    this.bossScript.SpawnHitFlash(this.forceGrade, (col.transform.position + base.transform.position) / 2f);
                }
            }
            else
            {
                // Crystals are not recorded in hitList, so every HitVictem call for one hits it
                // again.
                if (hitRoot.GetComponent<EnduranceCrystalScript>())
                {
                    hitRoot.GetComponent<EnduranceCrystalScript>().HitCrystal(this.forceGrade);
                    return;
                }
                // Other rigidbodies get a fixed push of 1000 on each axis that ignores
                // knockbackScale, and they are not tracked in hitList either.
                if (hitRoot.GetComponent<Rigidbody2D>() != null && hitRoot.gameObject.layer != SkullptorScript.LAYER_BUGSPLOSION)
                {
                    hitRoot.GetComponent<Rigidbody2D>().AddForce(new Vector2((float)(this.myOrient * 1000), 1000f));
                }
            }
        }
    }

    public void HadoHit(HadoScript theHado)
    {
        // Bounce by grade: 0 or below gives 0.1, 1 gives 0.2, and 2 or more gives 0.3.
        float bounceBoost = 0.1f;
        if (this.forceGrade >= 2)
        {
            bounceBoost = 0.3f;
        }
        else if (this.forceGrade > 0)
        {
            bounceBoost = 0.2f;
        }
        theHado.HadoBounce(new Vector2((float)this.myOrient, 1f), bounceBoost, this.bossScript);
    }

    private IEnumerator BeginLife()
    {
        float timer = 0f;
        while (timer < this.myLifespan)
        {
            // While the owner has stickingFriction, the timer stops. Once a quarter of the
            // lifespan has passed, the animation freezes as well until the friction ends.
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

    public float hitForce;

    public float myLifespan;

    public float myForce;

    private int myOrient;

    private List<Transform> hitList = new List<Transform>();
}
