/*
 * Periodically emits spark objects from this tile onto adjacent wire tiles and shocks beetles that
 * touch it. Awake schedules one repeating emitter per enabled direction. Each emitter prunes
 * destroyed sparks from liveSparks, then either spawns a spark one unit away heading outward or
 * marks an adjacent charge device's tile as holding a spark. Tile lookups go through the
 * MapLocatonUpdaterScript on the same object, so its currentTile and theMap must be set before the
 * first emitter fires. Collisions apply a shock status and an attack, with a short per-beetle
 * cooldown kept in hitList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneratorScript : MonoBehaviour
{
    public GameObject spark;

    private MapLocatonUpdaterScript myLoc;

    public bool genUp;
    public bool genDown;
    public bool genLeft;
    public bool genRight;

    /// <summary>
    /// The cap is shared by all four directions, because liveSparks counts sparks from every
    /// emitter together.
    /// </summary>
    public int sparkMax = 4;
    private List<GameObject> liveSparks = new List<GameObject>();

    /// <summary>
    /// Seconds between emissions in each direction, and also the base delay before the first one.
    /// </summary>
    public float spawnRate = 6f;

    private void Awake()
    {
        myLoc = GetComponent<MapLocatonUpdaterScript>();

        // First delays are staggered by 0.25 s per direction in the order up, right, down, left,
        // so with spawnRate 6 they start at 6, 6.25, 6.5 and 6.75 s and then repeat every 6 s.
        if (genUp)
        {
            InvokeRepeating("SparkUp", spawnRate, spawnRate);
        }

        if (genRight)
        {
            InvokeRepeating("SparkRight", spawnRate + 0.25f, spawnRate);
        }

        if (genDown)
        {
            InvokeRepeating("SparkDown", spawnRate + 0.5f, spawnRate);
        }

        if (genLeft)
        {
            InvokeRepeating("SparkLeft", spawnRate + 0.75f, spawnRate);
        }

    }

    /// <summary>
    /// Destroyed sparks compare equal to null under Unity's overloaded ==, so this drops them and
    /// keeps liveSparks.Count equal to the sparks still alive.
    /// </summary>
    void RefreshSparkCount()
    {
        List<int> nullIndexes = new List<int>();

        for (int i = 0; i < liveSparks.Count; i++)
        {
            if (liveSparks[i] == null)
            {
                nullIndexes.Add(i);
            }
        }

        // Removing from the highest index down keeps the earlier recorded indexes valid; with
        // nulls at 1 and 3, removing 3 first leaves index 1 pointing at the right element.
        for (int i = nullIndexes.Count - 1; i > -1; i--)
        {
            liveSparks.RemoveAt(nullIndexes[i]);
        }

    }

    void SparkUp()
    {
        RefreshSparkCount();
        // Spawns only while under the cap, and only onto a tile above that carries vertical wire
        // and holds no spark; down uses the same vertical-wire check, while left and right check
        // horizontal wire.
        if (liveSparks.Count < sparkMax && myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY + 1].vertWire && !myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY + 1].hasSpark)
        {
            GameObject newSpark = GameObject.Instantiate(spark, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
            newSpark.GetComponent<SparkScript>().drection = Vector2.up;
            liveSparks.Add(newSpark);
        }
        else
        {
            // When no spark was spawned, a charge device directly above is charged instead by
            // setting its tile's hasSpark.
            if (myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY + 1].chargeDevice)
            {
			    myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY + 1].hasSpark = true;
            }
        }
    }
    /// <summary>
    /// Same rule as SparkUp, applied to the tile below.
    /// </summary>
    void SparkDown()
    {
        RefreshSparkCount();
        if (liveSparks.Count < sparkMax && myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY - 1].vertWire && !myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY - 1].hasSpark)
        {
            GameObject newSpark = GameObject.Instantiate(spark, transform.position + new Vector3(0, -1, 0), Quaternion.identity);
            newSpark.GetComponent<SparkScript>().drection = Vector2.down;
            liveSparks.Add(newSpark);
        }
        else
        {
            if (myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY - 1].chargeDevice)
            {
			    myLoc.theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY - 1].hasSpark = true;
            }
        }
    }
    /// <summary>
    /// Same rule as SparkUp, applied to the tile to the left using horizontal wire.
    /// </summary>
    void SparkLeft()
    {
        RefreshSparkCount();
        if (liveSparks.Count < sparkMax && myLoc.theMap.tileMap[myLoc.currentTile.indexX - 1, myLoc.currentTile.indexY].horzWire && !myLoc.theMap.tileMap[myLoc.currentTile.indexX - 1, myLoc.currentTile.indexY].hasSpark)
        {
            GameObject newSpark = GameObject.Instantiate(spark, transform.position + new Vector3(-1, 0, 0), Quaternion.identity);
            newSpark.GetComponent<SparkScript>().drection = Vector2.left;
            liveSparks.Add(newSpark);
        }
        else
        {
            if (myLoc.theMap.tileMap[myLoc.currentTile.indexX - 1, myLoc.currentTile.indexY].chargeDevice)
            {
			    myLoc.theMap.tileMap[myLoc.currentTile.indexX - 1, myLoc.currentTile.indexY].hasSpark = true;
            }
        }
    }
    /// <summary>
    /// Same rule as SparkUp, applied to the tile to the right using horizontal wire.
    /// </summary>
    void SparkRight()
    {
        RefreshSparkCount();
        if (liveSparks.Count < sparkMax && myLoc.theMap.tileMap[myLoc.currentTile.indexX + 1, myLoc.currentTile.indexY].horzWire && !myLoc.theMap.tileMap[myLoc.currentTile.indexX + 1, myLoc.currentTile.indexY].hasSpark)
        {
            GameObject newSpark = GameObject.Instantiate(spark, transform.position + new Vector3(1, 0, 0), Quaternion.identity);
            newSpark.GetComponent<SparkScript>().drection = Vector2.right;
            liveSparks.Add(newSpark);
        }
        else
        {
            if (myLoc.theMap.tileMap[myLoc.currentTile.indexX + 1, myLoc.currentTile.indexY].chargeDevice)
            {
			    myLoc.theMap.tileMap[myLoc.currentTile.indexX + 1, myLoc.currentTile.indexY].hasSpark = true;
            }
        }
    }

    /// <summary>
    /// Beetles hit within the last 0.5 s; while a beetle is listed, its further collisions are
    /// ignored.
    /// </summary>
    List<SteadyBeetCon> hitList = new List<SteadyBeetCon>();
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.transform.root.GetComponent<SteadyBeetCon>())
        {
            if (!hitList.Contains(col.collider.transform.root.GetComponent<SteadyBeetCon>()))
            {
                StartCoroutine(HitListCooler(col.collider.transform.root.GetComponent<SteadyBeetCon>()));
                // Knockback points from the generator toward the beetle, and the beetle's own
                // lastAttacker is passed through unchanged.
                col.collider.transform.root.GetComponent<SteadyBeetCon>().SetStatusShock(Random.Range(4f, 6f));
				col.collider.transform.root.GetComponent<SteadyBeetCon>().ApplyAttack(2, 1, 1f, 1f, col.collider.transform.root.GetComponent<SteadyBeetCon>().transform.position - transform.position, col.collider.transform.root.GetComponent<SteadyBeetCon>().lastAttacker, false);
            }
        }
    }

    /// <summary>
    /// Adds the beetle at once and removes it after 0.5 s, so the list entry itself is the
    /// cooldown.
    /// </summary>
    IEnumerator HitListCooler(SteadyBeetCon hBeet)
    {
        hitList.Add(hBeet);
        yield return new WaitForSeconds(0.5f);
        hitList.Remove(hBeet);
    }

    public void DestroyGenerator()
    {
        Destroy(gameObject);
    }

}
