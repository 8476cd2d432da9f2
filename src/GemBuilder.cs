using UnityEngine;

/// <summary>
/// Builds the Gem boss on FlapperControl in gem mode, with shock strikes and halved attack
/// thresholds. Ultra mode adds hado absorption and a dash comet. NoGroundTest is started only while
/// achAllFlight is still false, and the feeler is created before Finish.
/// </summary>
public class GemBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Gem";
        beetleScript.playerSpeed = 300f;
        beetleScript.character = 10;
        beetleScript.cpuBoss = true;
        myBody.mass = 1.1f;
        myBody.drag = 20f;
        myBody.angularDrag = 0.05f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<FlapperControl>().gemMode = true;
        beetleScript.shockStrikes = true;
        beetleScript.lV2AttackThresh *= 0.5f;
        beetleScript.lV3AttackThresh *= 0.5f;
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            beetleScript.hadoAbsorb = true;
            myBeetle.AddComponent<DashComet>();
        }
        if (!SkullptorScript.theSkullptor.achAllFlight)
        {
            beetleScript.NoGroundTest();
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        Finish();
    }
}
