/*
 * Drives a comet energy form tied to a boss character (bossScript): it sets the form's animation,
 * reacts to whatever it touches, and ends the comet state when the boss stalls or lands. OnEnable
 * starts a movement check that repeats every 0.1 seconds. If the comet moves less than 0.1 units
 * between checks, the boss is set airborne, which is the dissipation signal; if the boss's feet
 * touch ground, Update calls Dissipate. HitVictem sorts each contact by the components on its root
 * object: another SteadyBeetCon, a throwable, an endurance crystal or a plain rigidbody. hitList
 * is cleared on disable and keeps a beetle or throwable from being struck twice in one activation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CometEnergyScript : EnergyFormBase
{
    public float hitForce = 0;
    /// <summary>
    /// Root transforms already struck during this activation. The beetle and throwable branches
    /// skip any root in this list.
    /// </summary>
    List<Transform> hitList = new List<Transform>();
    /// <summary>
    /// Position at the previous movement check, compared with the current position every 0.1
    /// seconds.
    /// </summary>
    private Vector2 lastComPos;
    void OnEnable()
    {
        // forceShape and forceGrade come from the base class and pick the animation variant. They
        // are read once per enable.
        GetComponent<Animator>().SetInteger("AttackShape", forceShape);
        GetComponent<Animator>().SetInteger("AttackPower", forceGrade);
        // Seeding the last position here stops the first check from comparing against a position
        // left over from an earlier activation.
        lastComPos = transform.position;
        // The first check runs after 0.1 s and then every 0.1 s. OnEnable runs on every enable, so
        // OnDisable must cancel this or the repeats would stack.
        InvokeRepeating("CometMovementCheck", 0.1f, 0.1f);
    }
    private void CometMovementCheck()
    {
        // While the boss has stickingFriction set, stalling is ignored and the comet may stay in
        // place.
        if(!bossScript.stickingFriction)
        {
            // Moving less than 0.1 units in 0.1 s, which is under 1 unit per second, counts as
            // stalled. Example: moving from (0,0) to (0.05,0) between checks ends the comet, while
            // moving to (0.2,0) only updates lastComPos.
            if(Vector2.Distance(transform.position, lastComPos) < 0.1f)
            {
                //Signal comet dissipation.
                bossScript.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
            }
            else
            {
                // lastComPos only advances while the comet keeps moving, so distance is always
                // measured from the last point where it was still travelling.
                lastComPos = transform.position;
            }
        }
    }
    /// <summary>
    /// Called with each collider the comet touches. It works on the collider's root, so any child
    /// part of a character or object resolves to a single target.
    /// </summary>
    public override void HitVictem(Collider2D col)
    {
        // Colliders that carry BarrierReflex, and colliders on the feeler layer, are ignored
        // entirely.
        if(col.GetComponent<BarrierReflex>() == null && col.gameObject.layer != SkullptorScript.LAYER_FEELER)
        {
            Transform hitRoot = col.transform.root;
            if(hitRoot.GetComponent<SteadyBeetCon>() != null)
            {
                // A beetle that is already in hitList takes nothing further this activation.
                if(!hitList.Contains(hitRoot))
                {
                    SteadyBeetCon theBug = hitRoot.GetComponent<SteadyBeetCon>();
                    // forceMod stays 1 and tempGrade equals forceGrade. Every attack below
                    // therefore uses the comet's own grade, scaled only by the global
                    // airStrikeForceMod.
                    float forceMod = 1;
                    int tempGrade = forceGrade;
                    // In hook stance, the outcome depends on comparing cometLevel with the
                    // target's hookLevel.
                    if(theBug.currentStance == SteadyBeetCon.STANCE_HOOK)
                    {
                        // Equal levels with opposite facing is a head-on clash; opposite facing
                        // means the theOrienter values are negatives of each other, such as 1 and
                        // -1. Equal levels facing the same way fall through to the last else,
                        // where only this comet ends.
                        if(bossScript.cometLevel == theBug.hookLevel && theBug.theOrienter == -bossScript.theOrienter)
                        {
                            //you're both tackling at each other, so as soon as you meet frontwards, dissipate both.
                            //You both lose the interaction.
                            bossScript.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
                            // The explosion is placed at the midpoint of the two roots. Its first
                            // argument is true only when cometLevel is above 1. The target is not
                            // added to hitList in this branch.
                            if(bossScript.cometLevel > 1)
                            {
                                bossScript.Explosion(true, (transform.root.position + theBug.transform.position) / 2, theBug);
                            }
                            else
                            {
                                bossScript.Explosion(false, (transform.root.position + theBug.transform.position) / 2, theBug);
                            }
                        }
                        else if(bossScript.cometLevel > theBug.hookLevel)
                        {
                            //You cut through them like butter if their hook is lower.
                            hitList.Add(hitRoot);
                            // The target is knocked out of its hook before the attack lands.
                            // Example: cometLevel 3 against hookLevel 2 takes this branch, while 2
                            // against 3 takes the else below.
                            theBug.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
                            // The direction (theOrienter, -1) sends the target sideways in the
                            // comet's facing and downward.
                            theBug.ApplyAttack(1, tempGrade, forceMod * SkullptorScript.theSkullptor.airStrikeForceMod, 0, new Vector2(bossScript.theOrienter, -1), bossScript, true);
                            theBug.DamageArea(theBug.transform.position, tempGrade);
                        }
                        else
                        {
                            //Your hook is lower. They walk through you and you dissipate.
                            bossScript.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
                        }
                    }
                    else if(theBug.currentStance == SteadyBeetCon.STANCE_CROUCHING) //If they're blocking
                    {
                        // A crouching target stops the comet with a twang sound and takes no
                        // attack. It is not added to hitList, so any later contact is handled
                        // afresh.
                        bossScript.currentStance = SteadyBeetCon.STANCE_AIRBORNE;
                        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(bossScript.sfxHornTwang);
                    }
                    else //Normal comet-hit
                    {
                        hitList.Add(hitRoot);
                        // A grounded target gets the attack with first argument 1, plus DamageArea
                        // at its position. An airborne target gets first argument 0 and no area
                        // damage.
                        if(theBug.feetOnGround)
                        {
                            theBug.ApplyAttack(1, tempGrade, forceMod * SkullptorScript.theSkullptor.airStrikeForceMod, 0, new Vector2(bossScript.theOrienter, -1), bossScript, true);
                            theBug.DamageArea(theBug.transform.position, tempGrade);
                        }
                        else
                        {
                            theBug.ApplyAttack(0, tempGrade, forceMod * SkullptorScript.theSkullptor.airStrikeForceMod, 0, new Vector2(bossScript.theOrienter, -1), bossScript, true);
                        }
                    }
                }
            }
            else if(hitRoot.GetComponent<ThrowableScript>() != null)
            {
                // Throwables follow the same once-per-activation rule as beetles.
                if(!hitList.Contains(hitRoot))
                {
                    ThrowableScript newThrow = hitRoot.GetComponent<ThrowableScript>();
                    hitList.Add(hitRoot);
                    // The throwable's launcherLayer is set to the comet owner's root layer before
                    // it is thrown.
                    newThrow.launcherLayer = transform.root.gameObject.layer;
                    newThrow.GetThrown(0, forceGrade, 2f, 0, new Vector2(bossScript.theOrienter, -1), bossScript);
                    // The hit flash appears at the midpoint between the struck collider and this
                    // comet.
                    bossScript.SpawnHitFlash(forceGrade, (col.transform.position + transform.position) / 2);
                }
            }
            else if(hitRoot.GetComponent<EnduranceCrystalScript>())
            {
                // Crystals are not tracked in hitList, so every contact callback hits them again.
                // With forceGrade 2, a single hit clears the crystal whatever its hp.
                hitRoot.GetComponent<EnduranceCrystalScript>().HitCrystal(forceGrade);
            }
            else if(hitRoot.GetComponent<Rigidbody2D>() != null && hitRoot.gameObject.layer != 15 /*Otter Barrier Layer*/)
            {
                // Any other rigidbody, except one on layer 15, gets a one-off push of 1000
                // sideways in the facing direction and 1000 downward.
                hitRoot.GetComponent<Rigidbody2D>().AddForce(new Vector2(bossScript.theOrienter * 1000, -1000));
            }
        }
    }
    /// <summary>
    /// Bounces a hado back along (theOrienter, -1), with strength set by grade: 2 or more gives
    /// 0.3, 1 gives 0.2, and 0 or less keeps the default 0.1.
    /// </summary>
    public void HitHado(HadoScript theHado)
    {
        float hadoForceAmt = 0.1f;
        if(forceGrade >= 2)
        {
            hadoForceAmt = 0.3f;
        }
        else if(forceGrade > 0)
        {
            hadoForceAmt = 0.2f;
        }
        theHado.HadoBounce(new Vector2(bossScript.theOrienter, -1), hadoForceAmt, bossScript);
    }
    void Update()
    {
        // Touching ground ends the comet on any frame it happens; Dissipate is inherited from the
        // base class.
        if(bossScript.feetOnGround)
        {
            Dissipate();
        }
    }
    void OnDisable()
    {
        hitList.Clear();
        // Clearing the list and cancelling the repeat means the next enable starts with an empty
        // hit list and a single movement check.
        CancelInvoke("CometMovementCheck");
    }
}
