using System.Collections;
using UnityEngine;

/// <summary>
/// Spawns the Hunter enemy with a flip-hado and flip-rush component and a feeler that stays still,
/// and it counts the Hunter in enemyAmount before any hiding happens. When startHidden is set, the
/// level manager's hiddenHunters counter is raised while the builder's trigger watches for a
/// player, then lowered when the wait ends. OnTriggerStay2D fills prey or disturbed for
/// HiddenHunter to poll; with a prey, the Hunter drops in beside it and fires a flash comet.
/// </summary>
public class HunterBuilder : BeetleBuilder
{
    public bool startHidden;
    public GameObject stealthSparkle;
    private SteadyBeetCon prey;
    private bool disturbed;
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Hunter";
        // Counted here even when the Hunter starts hidden and Finish runs much later.
        SkullptorScript.theSkullptor.enemyAmount++;
        beetleScript.character = 20;
        beetleScript.playerSpeed *= 1.1f;
        beetleScript.lV2AttackThresh *= 0.5f;
        beetleScript.lV3AttackThresh *= 0.5f;
        myBeetle.AddComponent<HunterControl>();
        myBeetle.AddComponent<FlipHado>();
        myBeetle.AddComponent<FlipRush>();
        if (SkullptorScript.theSkullptor.ultraMode)
        {
            beetleScript.rushResist = true;
            myBeetle.AddComponent<BlockComet>();
        }
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        feeler.GetComponent<HunterFeeler>().standsStill = true;
        myBeetle.GetComponent<HunterControl>().myFeeler = feeler.GetComponent<HunterFeeler>();
        if (startHidden)
        {
            // Raised here and lowered in HiddenHunter, so the count covers only Hunters that are
            // still waiting.
            SkullptorScript.theSkullptor.levelManager.hiddenHunters++;
            StartCoroutine(HiddenHunter(beetleScript));
        }
        else
        {
            Finish();
        }
    }

    private IEnumerator HiddenHunter(SteadyBeetCon hunter)
    {
        // Without this trigger, neither prey nor disturbed is ever set and the Hunter stays
        // hidden.
        GetComponent<BoxCollider2D>().enabled = true;
        // Sparkles keep appearing every 1.5 s until the builder is destroyed.
        InvokeRepeating("StealthSparkle", 1.5f, 1.5f);
        while (prey == null && !disturbed)
        {
            yield return null;
        }
        // Lowered before Finish, whether the wait ended with a prey or a disturbance.
        SkullptorScript.theSkullptor.levelManager.hiddenHunters--;
        if (prey != null)
        {
            // A prey at (4, 2) with theOrienter -1 puts the Hunter at (5, 3.5).
            hunter.transform.position = prey.transform.position + new Vector3(-prey.theOrienter, 1.5f, 0f);
            StartCoroutine(FlashCometWait(hunter));
        }
        Finish();
    }

    private IEnumerator FlashCometWait(SteadyBeetCon beet)
    {
        // The beetle has to be active before it can turn and fire; this must resolve before
        // MyDeath destroys the builder and its coroutines.
        while (!beet.gameObject.activeInHierarchy)
        {
            yield return null;
        }
        // Turns toward the prey when the sign of theOrienter points away from it.
        if (beet.transform.position.x < prey.transform.position.x && beet.theOrienter < 0)
        {
            beet.AboutFace();
        }
        else if (beet.transform.position.x > prey.transform.position.x && beet.theOrienter > 0)
        {
            beet.AboutFace();
        }
        beet.FlashComet();
    }

    private void StealthSparkle()
    {
        Object.Instantiate(position: transform.position + new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f), 0f), original: stealthSparkle, rotation: Quaternion.identity);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        SteadyBeetCon beetle = col.transform.root.GetComponent<SteadyBeetCon>();
        HadoScript hado = col.transform.root.GetComponent<HadoScript>();
        if (beetle != null)
        {
            // Only players, whose playerNumber is above 0, become prey.
            if (beetle.playerNumber > 0)
            {
                prey = beetle;
            }
        }
        else if (hado != null)
        {
            if (hado.lastHitter.playerNumber > 0)
            {
                disturbed = true;
            }
        }
        else if (col.transform.GetComponent<ExplosionScript>() || col.transform.GetComponent<EnviroExplosionScript>())
        {
            disturbed = true;
        }
    }
}
