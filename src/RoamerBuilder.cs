using UnityEngine;

/// <summary>
/// Builds the Roamer enemy on RoamerControl with a flip-hado component and a damage modifier of
/// 2.5. Ultra mode adds a flip block. Its feeler is set to stand still and is linked to the
/// controller's myFeeler.
/// </summary>
public class RoamerBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Roamer";
        beetleScript.character = 16;
        myBody.mass = 1f;
        myBody.drag = 10f;
        myBody.angularDrag = 0.05f;
        myBody.gravityScale = 5f;
        myBeetle.AddComponent<RoamerControl>();
        myBeetle.AddComponent<FlipHado>();
        beetleScript.universalDamMod = 2.5f;
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            myBeetle.AddComponent<BlockFlip>();
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        // Assumes feelerObject carries a RoamerFeeler; the same instance is given to the
        // controller.
        feeler.GetComponent<RoamerFeeler>().standsStill = true;
        myBeetle.GetComponent<RoamerControl>().myFeeler = feeler.GetComponent<RoamerFeeler>();
        Finish();
    }
}
