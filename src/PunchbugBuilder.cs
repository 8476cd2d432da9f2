using UnityEngine;

/// <summary>
/// Builds the Punchbug boss on BoomerControl in punchbug mode, with mass 2, speed 200 and a flag
/// for its rush. It blocks comets and hado, flips rushes, resists slams and rushes and is immune to
/// arena bosses. HadoOnlyTest starts only while achShootVW is false.
/// </summary>
public class PunchbugBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Punchbug";
        beetleScript.playerSpeed = 200f;
        beetleScript.character = 7;
        beetleScript.cpuBoss = true;
        myBody.mass = 2f;
        myBody.drag = 10f;
        myBody.angularDrag = 0.05f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<BoomerControl>().punchbugMode = true;
        myBeetle.AddComponent<BlockComet>();
        myBeetle.AddComponent<FlipRush>();
        myBeetle.AddComponent<BlockHado>();
        beetleScript.slamResist = true;
        beetleScript.rushResist = true;
        beetleScript.arenaBossImmunity = true;
        beetleScript.punchbugRush = true;
        if (!SkullptorScript.theSkullptor.achShootVW)
        {
            beetleScript.HadoOnlyTest();
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        Finish();
    }
}
