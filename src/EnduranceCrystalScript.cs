/*
 * A timed crystal for endurance play. It counts down while it exists, calls CallApoc on the level
 * manager if time runs out, and calls CallCrystal when players destroy it first. Each clear raises
 * crystalDecayRate, the shared multiplier on every later crystal's timer, up to a cap based on how
 * many players are active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnduranceCrystalScript : MonoBehaviour
{
    /// <summary>
    /// Six hit points. Damage per hit equals the attack level, doubled outside ultra mode.
    /// </summary>
    private int hp = 6;
    private float decayIncreaseRate = 0.05f;
    void Awake()
    {
        StartCoroutine(CrystalCountdown());
    }
    IEnumerator CrystalCountdown()
    {
        float timer = 0;
        // The timer rises by frame time multiplied by crystalDecayRate until it reaches 11, so the
        // animator's TimeLeft runs from 10 down to -1. At rate 1 this takes 11 seconds; at rate 2
        // it takes 5.5 seconds.
        while(timer < (10 + 1))
        {
            timer += Time.deltaTime * SkullptorScript.theSkullptor.levelManager.crystalDecayRate;
            GetComponent<Animator>().SetFloat("TimeLeft", 10 - timer);
            yield return null;
        }
        Debug.Log("Time up");
        SkullptorScript.theSkullptor.levelManager.CallApoc();
        Destroy(gameObject);
    }
    public void HitCrystal(int attackLevel)
    {
        // Example outside ultra mode: level 1 hits do 2 damage each, so the third hit clears the
        // crystal, while ultra mode needs six. An attack level of 2 clears it at once either way.
        int thisDamage = attackLevel;
        if(!SkullptorScript.theSkullptor.ultraMode)
        {
            thisDamage *= 2;
        }
        hp -= thisDamage;
        if(hp <= 0 || attackLevel == 2)
        {
            ClearCrystal();
        }
    }
    private void ClearCrystal()
    {
        // Ultra mode adds the increase twice, 0.1 per clear, and caps the rate at 1 plus
        // playersActive. Normal mode adds 0.05 per clear, capped at 0.5 plus playersActive; with
        // two players the cap is 2.5.
        SkullptorScript.theSkullptor.levelManager.crystalDecayRate += decayIncreaseRate;
        if(SkullptorScript.theSkullptor.ultraMode)
        {
            SkullptorScript.theSkullptor.levelManager.crystalDecayRate += decayIncreaseRate;
            if(SkullptorScript.theSkullptor.levelManager.crystalDecayRate > 1 + SkullptorScript.theSkullptor.playersActive)
            {
                SkullptorScript.theSkullptor.levelManager.crystalDecayRate = 1 + SkullptorScript.theSkullptor.playersActive;
            }
        }
        else if(SkullptorScript.theSkullptor.levelManager.crystalDecayRate > 0.5f + SkullptorScript.theSkullptor.playersActive)
        {
            SkullptorScript.theSkullptor.levelManager.crystalDecayRate = 0.5f + SkullptorScript.theSkullptor.playersActive;
        }
        SkullptorScript.theSkullptor.levelManager.CallCrystal();
        // Destroying the object also stops the countdown coroutine, so a cleared crystal never
        // calls CallApoc.
        Destroy(gameObject);
    }
}
