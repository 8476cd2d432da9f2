/*
 * Builds the Boomer enemy, a slightly heavier body that always blocks comets and resists throws
 * and rushes. Only in ultra mode does it also block rushes.
 */
using UnityEngine;

public class BoomerBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Boomer";
        beetleScript.playerSpeed = 30f;
        beetleScript.character = 15;
        myBody.mass = 1.1f;
        myBody.drag = 10f;
        myBody.angularDrag = 0.05f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<BoomerControl>();
        myBeetle.AddComponent<BlockComet>();
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            myBeetle.AddComponent<BlockRush>();
        }
        beetleScript.throwResist = true;
        beetleScript.rushResist = true;
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        Finish();
    }
}
