using UnityEngine;

/// <summary>
/// Builds the Flipster enemy, leaving speed and body physics at the prefab's values apart from a
/// damage modifier of 2. Ultra mode adds a close-combat block.
/// </summary>
public class FlipsterBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Flipster";
        beetleScript.character = 17;
        myBeetle.AddComponent<FlipsterControl>();
        beetleScript.universalDamMod = 2f;
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            myBeetle.AddComponent<BlockCQC>();
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        Finish();
    }
}
