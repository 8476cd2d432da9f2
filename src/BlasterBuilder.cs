/*
 * Builds the Blaster enemy with fixed speed, attack thresholds scaled to 60 percent, heavy drag,
 * hado absorption and a damage modifier. Ultra mode adds slam resistance and a comet block.
 */
using UnityEngine;

public class BlasterBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Blaster";
        beetleScript.playerSpeed = 50f;
        beetleScript.character = 19;
        beetleScript.lV2AttackThresh *= 0.6f;
        beetleScript.lV3AttackThresh *= 0.6f;
        myBody.mass = 1f;
        myBody.drag = 20f;
        myBody.angularDrag = 0.05f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<BlasterControl>();
        beetleScript.hadoAbsorb = true;
        beetleScript.universalDamMod = 3f;
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            beetleScript.slamResist = true;
            myBeetle.AddComponent<BlockComet>();
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        Finish();
    }
}
