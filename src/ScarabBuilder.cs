using UnityEngine;

/// <summary>
/// Builds the Scarab boss on RoamerControl in scarab mode, with mass 1.25 and drag 15, absorbing
/// hado. NoFlightTest starts only while achNoFlight is false. A still feeler is then linked to the
/// controller before Finish.
/// </summary>
public class ScarabBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Scarab";
        beetleScript.character = 9;
        beetleScript.cpuBoss = true;
        myBody.mass = 1.25f;
        myBody.drag = 15f;
        myBody.angularDrag = 0.05f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<RoamerControl>().scarabMode = true;
        beetleScript.hadoAbsorb = true;
        myBeetle.AddComponent<FlipRush>();
        myBeetle.AddComponent<FlipRush>();
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        if (!SkullptorScript.theSkullptor.achNoFlight)
        {
            beetleScript.NoFlightTest();
        }
        feeler.GetComponent<RoamerFeeler>().standsStill = true;
        myBeetle.GetComponent<RoamerControl>().myFeeler = feeler.GetComponent<RoamerFeeler>();
        Finish();
    }
}
