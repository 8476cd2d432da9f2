/*
 * Builds the Dragon enemy, cutting both attack thresholds to a tenth and setting drag to 15. Ultra
 * mode adds rush resistance.
 */
using UnityEngine;

public class DragonBuilder : BeetleBuilder
{
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Dragon";
        beetleScript.playerSpeed = 30f;
        beetleScript.character = 18;
        beetleScript.lV2AttackThresh *= 0.1f;
        beetleScript.lV3AttackThresh *= 0.1f;
        myBody.drag = 15f;
        myBeetle.AddComponent<DragonControl>();
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            beetleScript.rushResist = true;
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        Finish();
    }
}
