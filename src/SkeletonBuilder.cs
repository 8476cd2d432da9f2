using UnityEngine;

/// <summary>
/// Builds the Skeleton boss on RoamerControl in skeleton mode, with 0.8 times speed, thresholds at
/// 75 percent, and flip-hado, flip-rush and comet-block components. Ultra mode adds acid strikes
/// and rush resistance. StartVVVVVVTest runs only while achVVVVVVSkel is false, and the feeler and
/// minionSpawner are handed to the controller before Finish.
/// </summary>
public class SkeletonBuilder : BeetleBuilder
{
    /// <summary>
    /// Given to RoamerControl as skelSpawnject.
    /// </summary>
    public GameObject minionSpawner;
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Skeleton";
        beetleScript.character = 11;
        beetleScript.playerSpeed *= 0.8f;
        beetleScript.lV2AttackThresh *= 0.75f;
        beetleScript.lV3AttackThresh *= 0.75f;
        beetleScript.cpuBoss = true;
        beetleScript.arenaBossImmunity = true;
        myBeetle.AddComponent<RoamerControl>().skeleMode = true;
        myBeetle.AddComponent<FlipHado>();
        myBeetle.AddComponent<FlipRush>();
        myBeetle.AddComponent<BlockComet>();
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            beetleScript.acidStrikes = true;
            beetleScript.rushResist = true;
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        feeler.GetComponent<RoamerFeeler>().standsStill = true;
        if (!SkullptorScript.theSkullptor.achVVVVVVSkel)
        {
            beetleScript.StartVVVVVVTest();
        }
        myBeetle.GetComponent<RoamerControl>().myFeeler = feeler.GetComponent<RoamerFeeler>();
        // Must be assigned before Finish activates the beetle, so the controller has it from its
        // first active frame.
        myBeetle.GetComponent<RoamerControl>().skelSpawnject = minionSpawner;
        Finish();
    }
}
