using UnityEngine;

/// <summary>
/// Builds the Roach boss on FlipsterControl in roach mode, with acid strikes, a close-combat block
/// and arena-boss immunity. StartNoToxTest is called only while achNoTox is false, and it runs
/// after the feeler is spawned and before Finish registers the boss.
/// </summary>
public class RoachBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Roach";
        beetleScript.playerSpeed = 100f;
        beetleScript.character = 8;
        beetleScript.cpuBoss = true;
        beetleScript.arenaBossImmunity = true;
        beetleScript.acidStrikes = true;
        myBeetle.AddComponent<FlipsterControl>().roachMode = true;
        myBeetle.AddComponent<BlockCQC>();
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        if (!SkullptorScript.theSkullptor.achNoTox)
        {
            beetleScript.StartNoToxTest();
        }
        Finish();
    }
}
