/*
 * Keeps this object listed in the per-tile lists of the level's tile map while it moves. Start
 * caches the map and waits until it reports ready, then registers the object around its starting
 * tile and polls its position on a repeating timer. Each time the tile changes, the object is
 * taken out of the old neighbourhood and put into the new one. SetInformation does both jobs: it
 * visits a rectangle of tiles set by the two overflow ranges and updates only the lists whose
 * flags are set. OnDestroy removes the object from both remembered tiles.
 */
using UnityEngine;
using System.Collections;

public class MapLocatonUpdaterScript : MonoBehaviour {
    /// <summary>
    /// Inclusive range of column offsets around the tile, read as (from, to); the default (0,0)
    /// covers just the tile itself.
    /// </summary>
    public Vector2 horzOverflow = Vector2.zero;
    public Vector2 vertOverflow = Vector2.zero;
    public ColliderMapScript theMap;

    public Tile currentTile,previousTile;

    public bool amBeetle,amHazard,amPlayer,amClump,amBoundry;
    
    // Use this for initialization
    void Start () {
        theMap = SkullptorScript.theSkullptor.levelManager.levelMap;

        StartCoroutine(WaitToLoad());
	}
	
	IEnumerator WaitToLoad () {
        while (!SkullptorScript.theSkullptor.levelManager.levelMap.ready) {
            yield return null;
        }

        // The map is centred on the world origin, so half the map size is added to get an index.
        // Each tile is centred on its whole-unit position, so x is rounded: with mapWidth 40,
        // x = 5.7 gives column 26.
        previousTile = theMap.tileMap[Mathf.RoundToInt(transform.position.x) + theMap.mapWidth / 2, (int)transform.position.y + theMap.mapHeight / 2];
        currentTile = previousTile;
        SetInformation(currentTile, true);

        // The first check runs after 0.01 s and then repeats every 0.01 s, rather than once per
        // frame.
        InvokeRepeating("TrackLocation", 0.01f, 0.01f);
    }

    void TrackLocation () {

        // Here y is floored rather than truncated, so y = -0.5 with mapHeight 40 gives row 19; x
        // is rounded to the nearest tile centre on both sides of the origin.
        currentTile = theMap.tileMap[Mathf.RoundToInt(transform.position.x) + theMap.mapWidth / 2, Mathf.FloorToInt(transform.position.y + theMap.mapHeight / 2f)];

        // The lists change only when the object crosses into a new tile. Removal comes before
        // adding, so tiles shared by both neighbourhoods still hold the object afterwards.
        if (currentTile != previousTile) {
            SetInformation(previousTile, false);
            SetInformation(currentTile, true);
        }

        previousTile = currentTile;
    }

    void SetInformation (Tile theTile, bool adding) {

        // Both loops include their upper bound. For example, horzOverflow (-1,1) and vertOverflow
        // (0,0) visit three tiles: the tile's column minus one, the column itself and plus one,
        // all on the tile's row.
        for (float i = horzOverflow.x; i < horzOverflow.y + 1; i++) {

            for (float k = vertOverflow.x; k < vertOverflow.y + 1; k++) {

                // A null tile, such as one not yet assigned when OnDestroy runs, leaves every list
                // unchanged.
                if (theTile != null) {

                    int holdX = (int)i + theTile.indexX;
                    int holdY = (int)k + theTile.indexY;

                    // Offsets that fall off the map are skipped, so objects near an edge are
                    // listed in fewer tiles.
                    if (holdX >= 0 && holdX < theMap.mapWidth && holdY >= 0 && holdY < theMap.mapHeight) {

                        Tile holdTile = theMap.tileMap[holdX, holdY];

                        if (adding) {
                            if (amBeetle) {
                                holdTile.beetleHere.Add(gameObject);
                            }
                            if (amPlayer) {
                                holdTile.playerHere.Add(gameObject);
                            }
                            if (amHazard) {
                                holdTile.hazardHere.Add(gameObject);
                            }
                            if (amClump) {
                                holdTile.clumpsHere.Add(gameObject);
                            }
                            if (amBoundry) {
                                holdTile.boundsHere.Add(gameObject);
                            }
                        }
                        else {
                            if (amBeetle) {
                                holdTile.beetleHere.Remove(gameObject);
                            }
                            if (amPlayer) {
                                holdTile.playerHere.Remove(gameObject);
                            }
                            if (amHazard) {
                                holdTile.hazardHere.Remove(gameObject);
                            }
                            if (amClump) {
                                holdTile.clumpsHere.Remove(gameObject);
                            }
                            if (amBoundry) {
                                holdTile.boundsHere.Remove(gameObject);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The object is removed around both previous and current tile. This runs only while the
    /// application is playing.
    /// </summary>
    public void OnDestroy () {
        if (Application.isPlaying) {
            SetInformation(previousTile, false);
            SetInformation(currentTile, false);
        }
    }
}
