using UnityEngine;

/// <summary>
/// Builds a skeleton minion on HunterControl, sharing character 11 with the Skeleton, with 1.2
/// times speed and quarter attack thresholds. Outside ultra mode its damage modifier is set to 100,
/// and its sprite is drawn at 80 percent opacity.
/// </summary>
public class SkeletonMinionBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "SkeletonMinion";
        beetleScript.character = 11;
        beetleScript.playerSpeed *= 1.2f;
        beetleScript.lV2AttackThresh *= 0.25f;
        beetleScript.lV3AttackThresh *= 0.25f;
        myBeetle.AddComponent<HunterControl>();
        if (!SkullptorScript.theSkullptor.ultraMode)
        {
            beetleScript.universalDamMod = 100f;
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        feeler.GetComponent<HunterFeeler>().standsStill = true;
        myBeetle.GetComponent<HunterControl>().myFeeler = feeler.GetComponent<HunterFeeler>();
        // An alpha of 0.8 makes the minion slightly see-through while leaving its colour
        // unchanged.
        myBeetle.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.8f);
        Finish();
    }
}
