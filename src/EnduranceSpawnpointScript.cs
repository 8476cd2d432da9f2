/*
 * An enemy spawn point for endurance play. Each enabled enemy type adds a type code from 13 to 20
 * to spawnOptions, and a chain of coroutines instantiates a randomly chosen builder prefab at this
 * position on a shrinking interval. StartSpawning waits until the map locator has a map, a tile
 * map and a current tile, then starts SpawnEnemy after initialDelay. SpawnEnemy queues CallSpawn,
 * which waits spawnRate and calls SpawnEnemy again. A round is skipped when currentSpawns already
 * holds maxSpawns live entries, and the chain stops for good once no type codes remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnduranceSpawnpointScript : MonoBehaviour
{
    /// <summary>
    /// Seconds between spawn attempts. It is lowered after every wait but never goes below 5.
    /// </summary>
    public float spawnRate = 20;
    public int maxSpawns = 3;
    /// <summary>
    /// Live spawned objects, counted against maxSpawns. Destroyed entries read as null and are
    /// pruned in SpawnEnemy; this class itself only removes from the list.
    /// </summary>
    public List<GameObject> currentSpawns = new List<GameObject>();
    public bool bangers = true;
    public bool flappers = true;
    public bool boomers = true;
    public bool roamers = true;
    public bool flipsters = true;
    public bool dragons = true;
    public bool blasters = true;
    public bool hunters = true;
    private List<int> spawnOptions = new List<int>();
    /// <summary>
    /// When set, the point does nothing outside ultra mode.
    /// </summary>
    public bool ultraOnly;
    public float initialDelay = 0;
    public GameObject bangerBuilder;
    public GameObject flapperBuilder;
    public GameObject boomerBuilder;
    public GameObject roamerBuilder;
    public GameObject flipsterBuilder;
    public GameObject dragonBuilder;
    public GameObject blasterBuilder;
    public GameObject hunterBuilder;
    private MapLocatonUpdaterScript myLoc;
    void Awake()
    {
        // The sprite renderer is removed in every case, so the point is never drawn during play.
        Destroy(GetComponent<SpriteRenderer>());
        // Outside ultra mode, an ultraOnly point builds no options and starts no coroutine.
        if (SkullptorScript.theSkullptor.ultraMode || !ultraOnly)
        {
            myLoc = GetComponent<MapLocatonUpdaterScript>();
            // Each flag adds one type code, and SpawnEnemy maps codes 13 to 20 back to the
            // matching Spawn method.
            if (bangers)
            {
                spawnOptions.Add(13);
            }
            if (flappers)
            {
                spawnOptions.Add(14);
            }
            if (boomers)
            {
                spawnOptions.Add(15);
            }
            if (roamers)
            {
                spawnOptions.Add(16);
            }
            if (flipsters)
            {
                spawnOptions.Add(17);
            }
            if (dragons)
            {
                spawnOptions.Add(18);
            }
            if (blasters)
            {
                spawnOptions.Add(19);
            }
            if (hunters)
            {
                spawnOptions.Add(20);
            }
            StartCoroutine(StartSpawning());
        }
    }
    IEnumerator StartSpawning()
    {
        // Each wait runs until the previous field is set, because SpawnEnemy indexes the tile map
        // at the current tile.
        while(myLoc.theMap == null)
        {
            yield return null;
        }
        while(myLoc.theMap.tileMap == null)
        {
            yield return null;
        }
        while(myLoc.currentTile == null)
        {
            yield return null;
        }
        yield return new WaitForSeconds(initialDelay);
        // A delay under 1 second spawns the first enemy at once, without the one-second pulse.
        // Longer delays show the pulse first.
        if(initialDelay < 1.0f)
        {
            StartCoroutine(SpawnEnemy(true));
        }
        else
        {
            StartCoroutine(SpawnEnemy(false));
        }
    }
    IEnumerator CallSpawn()
    {
        yield return new WaitForSeconds(spawnRate);
        // Ultra mode shortens the interval by 0.25 s per round, normal mode by 0.01 s. Starting
        // from the default 20, ultra mode reaches the 5-second floor after 60 rounds, while normal
        // mode would take 1500.
        if(SkullptorScript.theSkullptor.ultraMode)
        {
            spawnRate -= 0.25f;
        }
        else
        {
            spawnRate -= 0.01f;
        }
        if(spawnRate < 5)
        {
            spawnRate = 5;
        }
        StartCoroutine(SpawnEnemy(false));
    }
    IEnumerator SpawnEnemy(bool instant)
    {
        if(spawnOptions.Count > 0)
        {
            // If the tile one row below (indexY - 1) is not walkable, codes 13, 15, 17 and 19 are
            // removed. The removal is permanent, so later rounds never bring those types back.
            if(!myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY - 1].walkable)
            {
                for(int i = 0; i < spawnOptions.Count; i++)
                {
                    if(spawnOptions[i] == 13 || spawnOptions[i] == 17 || spawnOptions[i] == 15 || spawnOptions[i] == 19)
                    {
                        spawnOptions.RemoveAt(i);
                        // Stepping i back after RemoveAt stops the next element, which has shifted
                        // into slot i, from being skipped.
                        i--;
                    }
                }
            }
            for(int i = 0; i < currentSpawns.Count; i++)
            {
                // Destroyed Unity objects compare equal to null, so this drops spawns that no
                // longer exist.
                if(currentSpawns[i] == null)
                {
                    currentSpawns.RemoveAt(i);
                    i--;
                }
            }
            if(currentSpawns.Count < maxSpawns && spawnOptions.Count > 0)
            {
                // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1
                // can be picked.
                int spawnType = spawnOptions[Random.Range(0, spawnOptions.Count)];
                
                if(!instant)
                {
                    // The pulse shows for one second before the enemy appears. The type is already
                    // chosen and the count already checked, so the spawn goes ahead after the wait
                    // regardless.
                    GameObject pulser = Instantiate(SkullptorScript.theSkullptor.spawnPointPulse, transform.position, Quaternion.identity);
                    yield return new WaitForSeconds(1);
                    Destroy(pulser);
                }

                if(spawnType == 13)
                {
                    SpawnBanger();
                }
                else if(spawnType == 14)
                {
                    SpawnFlapper();
                }
                else if(spawnType == 15)
                {
                    SpawnBoomer();
                }
                else if(spawnType == 16)
                {
                    SpawnRoamer();
                }
                else if(spawnType == 17)
                {
                    SpawnFlipster();
                }
                else if(spawnType == 18)
                {
                    SpawnDragon();
                }
                else if(spawnType == 19)
                {
                    SpawnBlaster();
                }
                else if(spawnType == 20)
                {
                    SpawnHunter();
                }
            }
            // The next round is queued even when nothing spawned, so a full spawn point keeps
            // polling every spawnRate seconds.
            StartCoroutine(CallSpawn());
        }
        else
        {
            // With no options left, the chain ends and this point never spawns again.
            Debug.Log("No more valid spawns.");
        }
    }
    private void RegisterWithBuilder(GameObject spawner)
    {
        // Gives each new builder a reference back to this spawn point through its
        // enduranceSpawnerSpawner field.
        spawner.GetComponent<BeetleBuilder>().enduranceSpawnerSpawner = this;
    }
    private void SpawnBanger()
    {
        GameObject newSpawner = Instantiate(bangerBuilder, transform.position,Quaternion.identity);
        RegisterWithBuilder(newSpawner);
    }
    private void SpawnFlapper()
    {
        GameObject newSpawner = Instantiate(flapperBuilder, transform.position, Quaternion.identity);
        RegisterWithBuilder(newSpawner);
    }
    private void SpawnBoomer()
    {
        GameObject newSpawner = Instantiate(boomerBuilder, transform.position, Quaternion.identity);
        RegisterWithBuilder(newSpawner);
    }
    private void SpawnRoamer()
    {
        GameObject newSpawner = Instantiate(roamerBuilder, transform.position, Quaternion.identity);
        RegisterWithBuilder(newSpawner);
    }
    private void SpawnFlipster()
    {
        GameObject newSpawner = Instantiate(flipsterBuilder, transform.position, Quaternion.identity);
        RegisterWithBuilder(newSpawner);
    }
    private void SpawnDragon()
    {
        GameObject newSpawner = Instantiate(dragonBuilder, transform.position, Quaternion.identity);
        RegisterWithBuilder(newSpawner);
    }
    private void SpawnBlaster()
    {
        GameObject newSpawner = Instantiate(blasterBuilder, transform.position, Quaternion.identity);
        RegisterWithBuilder(newSpawner);
    }
    private void SpawnHunter()
    {
        GameObject newSpawner = Instantiate(hunterBuilder, transform.position, Quaternion.identity);
        RegisterWithBuilder(newSpawner);
    }
}
