/*
 * Builds a grid of tiles by sampling physics overlaps at integer world positions, then merges runs
 * of adjacent tiles into shared polygon colliders. Start kicks off a ReadyCheck coroutine and then
 * either InitMap (sample scene, make tiles, link neighbours, build colliders) or ReadMap.
 * BuildColliders calls BuildHorz and BuildVert, which clear each tile's needs flags so every run
 * gets one collider. Other scripts report collisions and triggers here, and the map finds nearby
 * TerrainScript objects and forwards damage or hits to them; ready turns true once both mapInit
 * and collidersGenerated are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColliderMapScript : MonoBehaviour
{
	/// <summary>
	/// Holder object on the ground layer; every horizontal ground polygon is added to it as a
	/// component.
	/// </summary>
	GameObject groundColliders;
	/// <summary>
	/// Holder object on the wall layer; receives ceiling polygons from BuildHorz and wall polygons
	/// from BuildVert.
	/// </summary>
	GameObject wallColliders;
	public GameObject deBugBug;

	public bool textToMap;
	public int mapWidth;
	public int mapHeight;

	bool mapInit;
	bool collidersGenerated;

	public bool ready;

	/// <summary>
	/// Indexed [x, y] with 0 &lt;= x &lt; mapWidth and 0 &lt;= y &lt; mapHeight.
	/// </summary>
	public Tile [,] tileMap;
    /// <summary>
    /// Parallel to tileMap: each TileCalc is built from the Tile at the same index.
    /// </summary>
    public TileCalc[,] mentalMapTemplate;

    void Awake()
	{
		// Each holder is parented before the child loop below, so it also receives its
		// parentScript link.
		groundColliders = new GameObject ();
		groundColliders.name = "Ground Colliders";
		groundColliders.transform.parent = this.transform;
		groundColliders.AddComponent<TerrainChildScript> ();
		groundColliders.layer = SkullptorScript.LAYER_GROUND;

		wallColliders = new GameObject ();
		wallColliders.name = "Wall Colliders";
		wallColliders.transform.parent = this.transform;
		wallColliders.AddComponent<TerrainChildScript> ();
		wallColliders.layer = SkullptorScript.LAYER_WALL;

		// Overwrites any inspector values, giving a fixed 40 x 40 grid.
		mapWidth = 40;
		mapHeight = 40;

		foreach (Transform child in transform) {
			if (child.GetComponent<TerrainChildScript> ()) {
				child.GetComponent<TerrainChildScript> ().parentScript = this;
			}
		}
    }

    /// <summary>
    /// Rebuilds debug markers: any old marker is destroyed first, then one half-transparent marker
    /// is placed by priority: blue for a player, else green for a beetle, else red for a hazard.
    /// </summary>
    void DebugMapDataUpdate()
    {
        foreach (Tile tileItem in tileMap)
        {
            if (tileItem.myDebugject)
            {
                Destroy(tileItem.myDebugject);
                tileItem.myDebugject = null;
            }
            if (tileItem.playerHere.Count > 0)
            {
                GameObject deBugItem = Instantiate(deBugBug, tileItem.tilePosition, Quaternion.identity);
                deBugItem.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 1f, 0.5f);
                tileItem.myDebugject = deBugItem;
            }
            else if (tileItem.beetleHere.Count > 0)
            {
                GameObject deBugItem = Instantiate(deBugBug, tileItem.tilePosition, Quaternion.identity);
                deBugItem.GetComponent<SpriteRenderer>().color = new Color(0f, 1f, 0f, 0.5f);
                tileItem.myDebugject = deBugItem;
            }
            else if (tileItem.hazardHere.Count > 0)
            {
                GameObject deBugItem = Instantiate(deBugBug, tileItem.tilePosition, Quaternion.identity);
                deBugItem.GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 0.5f);
                tileItem.myDebugject = deBugItem;
            }
        }
    }

    void Start()
	{
		// The coroutine runs to its first yield before the map is built, so ready becomes true on
		// a later frame, never within Start.
		StartCoroutine (ReadyCheck ());
		if (textToMap) {
			ReadMap ();
		} 
		else 
		{
			InitMap ();
		}
    }

	public void RemoveCollider(PolygonCollider2D oldCollider)
	{
		Destroy (oldCollider);
	}

    public void FindHit(Collision2D col)
    {
        // Only the first contact point is used. Every TerrainScript with a tile within 0.4 units
        // receives the hit.
        foreach (Collider2D nearby in Physics2D.OverlapCircleAll(col.contacts[0].point, 0.4f))
        {
            if (nearby.GetComponent<TerrainScript>() && nearby.GetComponent<TerrainScript>().myTile != null)
            {
                AssignHit(col, nearby.GetComponent<TerrainScript>().myTile);
            }
        }
    }

    public TerrainScript ReturnTerrain(Collision2D col)
    {
        TerrainScript hitMe = null;
        // If several terrain pieces are within 0.5 units, the last one returned by the overlap
        // query wins; null if none.
        foreach (Collider2D activeThings in Physics2D.OverlapCircleAll(col.contacts[0].point, 0.5f))
        {
            if (activeThings.GetComponent<TerrainScript>())
            {
                hitMe = activeThings.GetComponent<TerrainScript>();
            }
        }
        return hitMe;
    }


    public void FindTriggerHit(Collider2D col)
    { 
        // Damage is the energy form's forceGrade, 1 for falling acid, and stays 0 for anything
        // else.
        int damageAmount = 0;
        if (col.gameObject.GetComponent<EnergyFormBase>())
        {
            damageAmount = col.gameObject.GetComponent<EnergyFormBase>().forceGrade;
        }
        else if (col.gameObject.GetComponent<FallingAcidScript>())
        {
            damageAmount = 1;
        }

        // Every terrain piece within 0.8 units of the trigger's position is attacked, not only the
        // nearest.
        foreach (Collider2D nearby in Physics2D.OverlapCircleAll(col.transform.position, 0.8f))
        {
            if (nearby.GetComponent<TerrainScript>())
            {
                nearby.GetComponent<TerrainScript>().GetAttacked(damageAmount);
            }
        }
    }

    public void DirectHit(TerrainScript hitPart, int damageAmount)
    {
        hitPart.GetDamaged(damageAmount, true);
    }


    public void AssignHit(Collision2D col, Tile hitTile)
    {
        // Tiles sampled with no terrain have a null myObject, so this check skips them.
        if( hitTile.myObject != null && hitTile.myObject.GetComponent<TerrainScript>())
        hitTile.myObject.GetComponent<TerrainScript>().GetHit(col);
    }

    IEnumerator ReadyCheck()
	{
		// Polls once per frame until both the tile grid and the colliders exist.
		while (!mapInit || !collidersGenerated) {
			yield return null;
		}
		ready = true;
	}


	/// <summary>
	/// Merges a rightward run starting at (x, y). Example: if tiles 3, 4 and 5 in a row qualify and
	/// tile 6 does not, one polygon spans tile 3's west corners to tile 5's east corners.
	/// </summary>
	public void BuildHorz(int x, int y)
	{
		if (tileMap [x, y].needsHorzCollider) {
			List<Tile> newTiles = new List<Tile> ();
			newTiles.Add (tileMap [x, y]);
			Tile slicedTile;
			Tile preSliceTile;
			int replaceX = x + 1;
			slicedTile = tileMap [replaceX, y];
			preSliceTile = tileMap [x, y];
			// The run grows while the next tile both allows horizontal building and still needs a
			// collider.
			while (slicedTile.buildHorz) {
				if (slicedTile.needsHorzCollider == false) {
					break;
				}
				preSliceTile.needsHorzCollider = false;
				newTiles.Add (slicedTile);
				replaceX++;
				slicedTile = tileMap [replaceX, y];
				preSliceTile = slicedTile;
			}
			tileMap [replaceX, y].needsHorzCollider = false;

			// Each run gets a ground polygon on the ground holder and a matching ceiling polygon
			// on the wall holder.
			PolygonCollider2D hGround = groundColliders.AddComponent<PolygonCollider2D> ();
			PolygonCollider2D hCeiling = wallColliders.AddComponent<PolygonCollider2D> ();
			Vector2 [] gvPolypath = new Vector2 [4];
			Vector2 [] cvPolypath = new Vector2 [4];

			// Corners go clockwise from the top-left (NW, NE, SE, SW) to form one closed path.
			gvPolypath [0] = newTiles [0].gvNW;
			gvPolypath [1] = newTiles [newTiles.Count - 1].gvNE;
			gvPolypath [2] = newTiles [newTiles.Count - 1].gvSE;
			gvPolypath [3] = newTiles [0].gvSW;

			cvPolypath [0] = newTiles [0].cvNW;
			cvPolypath [1] = newTiles [newTiles.Count - 1].cvNE;
			cvPolypath [2] = newTiles [newTiles.Count - 1].cvSE;
			cvPolypath [3] = newTiles [0].cvSW;

			hGround.pathCount = 1;
			hGround.SetPath (0, gvPolypath);
			hCeiling.pathCount = 1;
			hCeiling.SetPath (0, cvPolypath);

			// Every tile in the run shares the same collider pair and the same run list.
			foreach (Tile tiled in newTiles) {
				tiled.needsHorzCollider = false;
				tiled.groundCollider = hGround;
				tiled.ceilingCollider = hCeiling;
				tiled.connectedHorz.Clear ();
				tiled.connectedHorz.AddRange (newTiles);
			}

		}
	}

	/// <summary>
	/// Same merge as BuildHorz, but walks upward in y; the polygon takes its north corners from the
	/// top tile and its south corners from the bottom tile.
	/// </summary>
	public void BuildVert(int x, int y)
	{
		if (tileMap [x, y].needsVertCollider) {
			List<Tile> newTiles = new List<Tile> ();
			newTiles.Add (tileMap [x, y]);
			Tile slicedTile;
			Tile preSliceTile;
			int replaceY = y + 1;
			slicedTile = tileMap [x, replaceY];
			preSliceTile = tileMap [x, y];
			while (slicedTile.buildVert) {
				if (slicedTile.needsVertCollider == false) {
					break;
				}
				preSliceTile.needsVertCollider = false;
				newTiles.Add (slicedTile);
				replaceY++;
				slicedTile = tileMap [x, replaceY];
				preSliceTile = slicedTile;
			}
			tileMap [x, replaceY].needsVertCollider = false;

			PolygonCollider2D vWall = wallColliders.AddComponent<PolygonCollider2D> ();
			Vector2 [] vCollPath = new Vector2 [4];

			vCollPath [0] = newTiles [newTiles.Count - 1].wvNW;
			vCollPath [1] = newTiles [newTiles.Count - 1].wvNE;
			vCollPath [2] = newTiles [0].wvSE;
			vCollPath [3] = newTiles [0].wvSW;

			vWall.pathCount = 1;
			vWall.SetPath (0, vCollPath);

			foreach (Tile tiled in newTiles) {
				tiled.needsVertCollider = false;
				tiled.wallCollider = vWall;
				tiled.connectedWall.Clear ();
				tiled.connectedWall.AddRange (newTiles);
			}

		}
	}

	/// <summary>
	/// Columns are scanned bottom to top. Once a run is built its tiles have their needs flags
	/// cleared, so later cells in that run are skipped.
	/// </summary>
	void BuildColliders()
	{
		for (int i = 0; i < mapWidth; i++) {
			for (int j = 0; j < mapHeight; j++) {
				if (tileMap [i, j].buildHorz && tileMap [i, j].needsHorzCollider) {
					BuildHorz (i, j);
				}
				if (tileMap [i, j].buildVert && tileMap [i, j].needsVertCollider) {
					BuildVert (i, j);
				}
			}
		}
		collidersGenerated = true;
	}

	void InitMap()
	{
		tileMap = new Tile [mapWidth, mapHeight];
		mentalMapTemplate = new TileCalc[mapWidth, mapHeight];
        for (int i = 0; i < mapWidth; i++) {
			for (int j = 0; j < mapHeight; j++) {
				GameObject tileObject = null;
				int branchType = 0;
				int hazardType = 0;
				bool playerSpawner = false;

                // Grid index maps to world space centred on the origin. With a 40-wide map, i = 0
                // samples x = -20 and i = 20 samples x = 0.
                Collider2D[] hitStuff = Physics2D.OverlapCircleAll(new Vector2(i - mapWidth / 2, j - mapHeight / 2), 0.4f);

                foreach (Collider2D hitThing in hitStuff)
                {
                    if (hitThing.GetComponent<TerrainScript>())
                    {
                        // If several terrain colliders overlap, the last one seen sets the branch
                        // type and object.
                        branchType = hitThing.GetComponent<TerrainScript>().branchType;
                        tileObject = hitThing.gameObject;
                    }
                    // Thorns are checked before fruit, so when both are present on a collider,
                    // fruit is ignored.
                    if (hitThing.GetComponent<ThornScript>())
                    {
                        if (hitThing.GetComponent<ThornScript>().red)
                        {
                            hazardType = Tile.HAZARD_THORNS_RED;
                        }
                        else
                        {
                            hazardType = Tile.HAZARD_THORNS_GREEN;
                        }
                    }
                    else if (hitThing.GetComponent<FruitScript>())
                    {
                        hazardType = Tile.HAZARD_FRUIT;
                    }

                    if (hitThing.gameObject.tag == "Player_Spawner")
                    {
                        playerSpawner = true;
                    }
                }

                tileMap[i, j] = new Tile(tileObject, i, j, new Vector2(i - mapWidth / 2, j - mapHeight / 2), branchType, hazardType, playerSpawner, this);
                mentalMapTemplate[i, j] = new TileCalc(tileMap[i,j]);


            }
		}
		// Adjacency links are made only after the loop, once every tile in the grid exists.
		foreach (var item in tileMap)
		{
			item.SetAdjacents();
        }

        foreach(var itemCalc in mentalMapTemplate)
        {
            itemCalc.AddCalcAdjacents(mentalMapTemplate);
        }

        // The flag is set before the colliders are built. The coroutine only checks between
        // frames, so it sees both flags together.
        mapInit = true;
		BuildColliders ();
	}

	void ReadMap()
	{
		mapInit = true;
		BuildColliders ();
	}
}
