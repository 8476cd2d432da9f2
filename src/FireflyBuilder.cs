/*
 * Builds the Firefly boss on DragonControl in firefly mode, with a very high speed and drag of 50.
 * The two thresholds are scaled by different factors: lV2 to a hundredth and lV3 to a tenth.
 */
using UnityEngine;

public class FireflyBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Firefly";
        beetleScript.playerSpeed = 300f;
        beetleScript.character = 6;
        beetleScript.arenaBossImmunity = true;
        beetleScript.cpuBoss = true;
        beetleScript.lV2AttackThresh *= 0.01f;
        beetleScript.lV3AttackThresh *= 0.1f;
        myBody.drag = 50f;
        myBody.angularDrag = 50f;
        myBeetle.AddComponent<DragonControl>().fireflyMode = true;
        beetleScript.hadoAbsorb = true;
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        Finish();
    }
}
