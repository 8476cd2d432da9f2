/*
 * Hides its sprite and adds its transform to the singleton's list of player spawn points during
 * Awake. Once the level has started, it records the map tile beneath it.
 */
using UnityEngine;
using System.Collections;

public class StationaryPlayerSpawnerScript : MonoBehaviour {

    public int playerNumber;
    public bool faceRight = true;
    public float checkSize;

    public Tile myTile;

    Vector2 cornerNW;
    Vector2 cornerNE;
    Vector2 cornerSW;
    Vector2 cornerSE;


    // Use this for initialization
    void Awake () {
        GetComponent<SpriteRenderer>().enabled = false;
        SkullptorScript.theSkullptor.playerSpawnPoints.Add(transform);
        StartCoroutine(AssignTile());
    }

    IEnumerator AssignTile () {
        while (!SkullptorScript.theSkullptor.levelStarted) {
            yield return null;
        }

        ColliderMapScript levelMap = SkullptorScript.theSkullptor.levelManager.levelMap;

        // Both coordinates are truncated toward zero before the half-map offset is added. With
        // mapWidth 40, x = -0.5 gives column 20.
        myTile = levelMap.tileMap[(int)transform.position.x + levelMap.mapWidth / 2, (int)transform.position.y + levelMap.mapHeight / 2];
    }
}
