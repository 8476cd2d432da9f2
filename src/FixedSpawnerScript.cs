using UnityEngine;
using System.Collections;

public class FixedSpawnerScript : MonoBehaviour {

    public int playerNumber;
    public bool faceRight = true;

    public Tile myTile;


    // Use this for initialization
    void Awake () {
        // The spawner is hidden at runtime.
        GetComponent<SpriteRenderer>().enabled = false;
        // Indexed by playerNumber, so a later spawner with the same number replaces an earlier
        // one.
        SkullptorScript.theSkullptor.fixedSpawn[playerNumber] = transform;
        StartCoroutine(AssignTile());
    }
	
    IEnumerator AssignTile () {
        while (!SkullptorScript.theSkullptor.levelStarted) {
            yield return null;
        }

        ColliderMapScript levelMap = SkullptorScript.theSkullptor.levelManager.levelMap;

        // Uses a centred, truncating index (the tile tracker rounds x and floors y), once the level has started.
        myTile = levelMap.tileMap[(int)transform.position.x + levelMap.mapWidth / 2, (int)transform.position.y + levelMap.mapHeight / 2];
    }
}
