using UnityEngine;

/// <summary>
/// Builds the Ladybug boss on BoomerControl in ladybug mode, heavier with mass 1.5, blocking
/// comets, hado and rushes and resisting throws and rushes. StartFlipOnlyTest runs only while
/// achFlip is false, after the feeler exists and before Finish activates the beetle.
/// </summary>
public class LadybugBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Ladybug";
        beetleScript.playerSpeed = 90f;
        beetleScript.character = 5;
        beetleScript.cpuBoss = true;
        myBody.mass = 1.5f;
        myBody.drag = 10f;
        myBody.angularDrag = 0.5f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<BoomerControl>().ladybugMode = true;
        myBeetle.AddComponent<BlockComet>();
        myBeetle.AddComponent<BlockHado>();
        myBeetle.AddComponent<BlockRush>();
        beetleScript.throwResist = true;
        beetleScript.rushResist = true;
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        if (!SkullptorScript.theSkullptor.achFlip)
        {
            beetleScript.StartFlipOnlyTest();
        }
        Finish();
    }
}
