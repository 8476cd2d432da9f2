using UnityEngine;

/// <summary>
/// Builds the Mechabeet boss on HunterControl in mecha mode, with 1.2 times speed and quarter
/// attack thresholds. It always has hado ghosting and immunity to explosions and arena bosses, and
/// ultra mode adds rush resistance, a comet block and shock strikes. The feeler and the four rocket
/// objects are handed to the controller, and StartMinocideTest runs only while achMinioncide is
/// false.
/// </summary>
public class MechabeetBuilder : BeetleBuilder
{
    public GameObject leftRocket;
    public GameObject rightRocket;
    public GameObject upRocket;
    public GameObject downRocket;
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Mechabeet";
        beetleScript.character = 12;
        beetleScript.playerSpeed *= 1.2f;
        beetleScript.lV2AttackThresh *= 0.25f;
        beetleScript.lV3AttackThresh *= 0.25f;
        // The controller is looked up again later with GetComponent, so a single HunterControl
        // must sit on the beetle.
        myBeetle.AddComponent<HunterControl>().mechaMode = true;
        myBeetle.AddComponent<FlipRush>();
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            beetleScript.rushResist = true;
            myBeetle.AddComponent<BlockComet>();
            beetleScript.shockStrikes = true;
        }
        beetleScript.hadoGhost = true;
        beetleScript.arenaBossImmunity = true;
        beetleScript.explosionImmunity = true;
        beetleScript.cpuBoss = true;
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        feeler.GetComponent<HunterFeeler>().standsStill = true;
        myBeetle.GetComponent<HunterControl>().myFeeler = feeler.GetComponent<HunterFeeler>();
        if (!SkullptorScript.theSkullptor.achMinioncide)
        {
            beetleScript.StartMinocideTest();
        }
        // Rocket references are passed as assigned on the builder; unassigned ones reach the
        // controller as null.
        myBeetle.GetComponent<HunterControl>().leftRocket = leftRocket;
        myBeetle.GetComponent<HunterControl>().rightRocket = rightRocket;
        myBeetle.GetComponent<HunterControl>().upRocket = upRocket;
        myBeetle.GetComponent<HunterControl>().downRocket = downRocket;
        Finish();
    }
}
