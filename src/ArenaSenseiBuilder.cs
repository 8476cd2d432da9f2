/*
 * Spawns the CPU boss beetle with extra speed, halved attack thresholds, four resist flags and
 * four block components, then either releases it at once or keeps it hidden first. In hidden mode
 * the builder's own trigger collider watches for players: OnTriggerStay2D sets prey or disturbed,
 * and HiddenHunter polls those two fields every frame. When a prey is found, the boss is moved
 * just above and behind that player and fires a flash comet at it once it is active.
 */
using System.Collections;
using UnityEngine;

public class ArenaSenseiBuilder : BeetleBuilder
{
    public bool startHidden;
    public GameObject stealthSparkle;
    public GameObject senseiHealthBar;
    private SteadyBeetCon prey;
    /// <summary>
    /// Eight empty slots by default; the array reference itself is handed to HunterControl.
    /// </summary>
    public GameObject[] summonlist = new GameObject[8];
    /// <summary>
    /// Set when a player's hado or an explosion reaches the trigger; it ends the hidden wait
    /// without an ambush.
    /// </summary>
    private bool disturbed;
    public override void ApplyAwakeDetails()
    {
        myBeetle.name = "Sensei";
        beetleScript.character = 4;
        beetleScript.cpuBoss = true;
        beetleScript.playerSpeed *= 1.1f;
        beetleScript.lV2AttackThresh *= 0.5f;
        beetleScript.lV3AttackThresh *= 0.5f;
        myBeetle.AddComponent<HunterControl>().senseiMode = true;
        beetleScript.rushResist = true;
        beetleScript.flipResist = true;
        beetleScript.slamResist = true;
        beetleScript.throwResist = true;
        myBeetle.AddComponent<BlockHado>();
        myBeetle.AddComponent<BlockRush>();
        myBeetle.AddComponent<BlockCQC>();
        myBeetle.AddComponent<BlockFlip>();
        GameObject feeler = Object.Instantiate(feelerObject, beetleScript.transform.position, Quaternion.identity);
        feeler.transform.parent = myBeetle.transform;
        feeler.GetComponent<HunterFeeler>().standsStill = true;
        myBeetle.GetComponent<HunterControl>().myFeeler = feeler.GetComponent<HunterFeeler>();
        myBeetle.GetComponent<HunterControl>().summonlist = summonlist;
        // The bar is optional; with none assigned, nothing is shown.
        if (senseiHealthBar != null)
        {
            senseiHealthBar.SetActive(value: true);
        }
        if (startHidden)
        {
            // Finish is deferred to the coroutine, so the boss is not activated or counted among
            // the enemies until the hidden wait ends.
            StartCoroutine(HiddenHunter(beetleScript));
        }
        else
        {
            Finish();
        }
    }

    private IEnumerator HiddenHunter(SteadyBeetCon hunter)
    {
        // Enables the trigger that feeds OnTriggerStay2D; without it, neither prey nor disturbed
        // could ever be set and the wait would never end.
        GetComponent<BoxCollider2D>().enabled = true;
        // The first sparkle comes after 1.5 s and then one every 1.5 s, until MyDeath destroys the
        // builder.
        InvokeRepeating("StealthSparkle", 1.5f, 1.5f);
        while (prey == null && !disturbed)
        {
            yield return null;
        }
        if (prey != null)
        {
            // Places the boss 1.5 up and one theOrienter step opposite: a prey at (10, 0) with
            // theOrienter 1 puts the boss at (9, 1.5).
            hunter.transform.position = prey.transform.position + new Vector3(-prey.theOrienter, 1.5f, 0f);
            StartCoroutine(FlashCometWait(hunter));
        }
        Finish();
    }

    private IEnumerator FlashCometWait(SteadyBeetCon beet)
    {
        // Waits for Finish to activate the beetle; this has to happen within MyDeath's 0.05 s,
        // because destroying the builder also stops its coroutines.
        while (!beet.gameObject.activeInHierarchy)
        {
            yield return null;
        }
        // Turns the boss when it is left of the prey with a negative theOrienter, or right of it
        // with a positive one, so the comet heads toward the prey.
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
            // CPU beetles have playerNumber 0, so only players become prey; a later player in the
            // trigger replaces an earlier one.
            if (beetle.playerNumber > 0)
            {
                prey = beetle;
            }
        }
        else if (hado != null)
        {
            // Only a hado last hit by a player counts; hado from CPU beetles is ignored.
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
