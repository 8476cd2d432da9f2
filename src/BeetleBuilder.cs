/*
 * Base for the enemy builders. Awake spawns a beetle from beetleObject at this marker, removes its
 * player input, marks it a CPU enemy and then calls the overridable ApplyAwakeDetails. Each
 * subclass adjusts the beetle and must end by calling Finish, which activates and registers it and
 * then destroys the builder after 0.05 s.
 */
using System.Collections;
using UnityEngine;

public class BeetleBuilder : MonoBehaviour
{
    public SkullptorScript theSkullptor;
    public SteadyBeetCon beetleScript;
    public GameObject beetleObject;
    public GameObject myBeetle;
    public Rigidbody2D myBody;
    public HealthBarScript bossHealthBar;
    public GameObject feelerObject;
    public EnduranceSpawnpointScript enduranceSpawnerSpawner;
    /// <summary>
    /// Minimum playersActive for this enemy to appear.
    /// </summary>
    public int playerThresh;
    public bool ultraOnly;
    /// <summary>
    /// With ultra mode on, this keeps the enemy even when playerThresh or ultraOnly would remove
    /// it.
    /// </summary>
    public bool ultraOrThresh;
    public bool faceRight;
    private void Awake()
    {
        theSkullptor = SkullptorScript.theSkullptor;
        Object.Destroy(GetComponent<SpriteRenderer>());
        // With playerThresh 3 and two players active the enemy is dropped, unless ultraOrThresh is
        // set and ultra mode is on.
        if ((theSkullptor.playersActive < playerThresh || (!SkullptorScript.theSkullptor.ultraMode && ultraOnly)) && (!ultraOrThresh || !SkullptorScript.theSkullptor.ultraMode))
        {
            Object.Destroy(gameObject);
            return;
        }
        Vector3 position = transform.position;
        // If ground lies within 0.5 below the marker, the spawn point is lowered by 0.25.
        if (Physics2D.Linecast(position, position + new Vector3(0f, -0.5f, 0f), 1 << SkullptorScript.LAYER_GROUND))
        {
            position += new Vector3(0f, -0.25f, 0f);
        }
        myBeetle = Object.Instantiate(beetleObject, position, Quaternion.identity);
        Object.Destroy(myBeetle.GetComponent<PlayerInputScript>());
        beetleScript = myBeetle.GetComponent<SteadyBeetCon>();
        // playerNumber 0 is how the hidden-ambush triggers tell CPU beetles from players.
        beetleScript.playerNumber = 0;
        beetleScript.facingRight = faceRight;
        beetleScript.cpuEnemy = true;
        myBody = myBeetle.GetComponent<Rigidbody2D>();
        ApplyAwakeDetails();
    }

    /// <summary>
    /// Empty by default, so a builder without an override never reaches Finish and its beetle is
    /// never registered.
    /// </summary>
    public virtual void ApplyAwakeDetails()
    {
    }

    public void Finish()
    {
        myBeetle.SetActive(value: true);
        if (bossHealthBar != null)
        {
            myBeetle.GetComponent<SteadyBeetCon>().myHealthBar = bossHealthBar;
        }
        // bossCount includes only beetles with cpuBoss set, so subclasses must set that flag
        // before they call Finish.
        SkullptorScript.theSkullptor.levelManager.allEnemies.Add(myBeetle.GetComponent<SteadyBeetCon>());
        if (myBeetle.GetComponent<SteadyBeetCon>().cpuBoss)
        {
            SkullptorScript.theSkullptor.levelManager.bossCount++;
        }
        StartCoroutine(MyDeath());
    }

    private IEnumerator MyDeath()
    {
        // Destroying the builder after this delay also ends any coroutines and invokes still
        // running on it.
        yield return new WaitForSeconds(0.05f);
        if (enduranceSpawnerSpawner != null)
        {
            enduranceSpawnerSpawner.currentSpawns.Add(myBeetle);
        }
        Object.Destroy(gameObject);
    }
}
