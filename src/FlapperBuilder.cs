/*
 * Builds the Flapper enemy with a lighter mass of 0.8 and a damage modifier of 10. In ultra mode
 * it also absorbs hado and gains a dash comet.
 */
using UnityEngine;

public class FlapperBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Flapper";
        beetleScript.playerSpeed = 40f;
        beetleScript.character = 14;
        myBody.mass = 0.8f;
        myBody.drag = 10f;
        myBody.angularDrag = 0.05f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<FlapperControl>();
        beetleScript.universalDamMod = 10f;
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            beetleScript.hadoAbsorb = true;
            myBeetle.AddComponent<DashComet>();
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        Finish();
    }
}
