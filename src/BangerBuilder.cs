/*
 * Builds the Banger enemy with fixed speed, body physics and a damage modifier. In ultra mode it
 * gains dash comet and dash flip; otherwise its feeler's cooldown is made half as long again, for
 * example 2 s becomes 3 s.
 */
using UnityEngine;

public class BangerBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Banger";
        beetleScript.playerSpeed = 30f;
        beetleScript.character = 13;
        myBody.mass = 1f;
        myBody.drag = 10f;
        myBody.angularDrag = 0.05f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<BangerControl>();
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        beetleScript.universalDamMod = 4f;
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            myBeetle.AddComponent<DashComet>();
            myBeetle.AddComponent<DashFlip>();
        }
        else
        {
            // Assumes feelerObject carries a BangerFeeler.
            feeler.GetComponent<BangerFeeler>().cooldownTime *= 1.5f;
        }
        Finish();
    }
}
