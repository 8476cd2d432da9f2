/*
 * A map-tile device that toggles a laser beam each time its tile receives a spark. Once its tile
 * is known, it marks the tile as a charge device and checks it every 0.25 seconds. A spark flips
 * switchedOn, and LaserState then builds or removes the beam to match. The beam is a line of
 * myLaserObject copies placed tile by tile in the chosen direction until it leaves the map or
 * reaches an occupied tile. When the blocker leaves that tile, the beam is rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserProjectorScript : MonoBehaviour
{
	public bool lasUp;

	public bool lasDown;

	public bool lasLeft;

	public bool lasRight;

	public GameObject myLaserObject;

	public GameObject chargeFlair;

	private MapLocatonUpdaterScript myLoc;

	/// <summary>
	/// This offset is applied only to the end piece: half a tile back toward the projector.
	/// </summary>
	private Vector3 finalAdjust = Vector3.zero;

	public bool switchedOn;

	/// <summary>
	/// Tracks whether beam pieces exist, so LaserState acts only when switchedOn changes.
	/// </summary>
	private bool laserOn;

	private List<GameObject> myLaserBits;

	public void Awake()
	{
		myLoc = GetComponent<MapLocatonUpdaterScript>();
		StartCoroutine(WaitForTile());
	}

	private IEnumerator WaitForTile()
	{
		// Waits one frame at a time until the location updater assigns a tile, because CheckCharge
		// reads currentTile.
		while (myLoc.currentTile == null)
		{
			yield return null;
		}
		myLoc.currentTile.chargeDevice = true;
		InvokeRepeating("CheckCharge", 1f, 0.25f);
	}

	private void CheckCharge()
	{
		if (myLoc.currentTile.hasSpark)
		{
			Object.Instantiate(chargeFlair, base.transform.position, Quaternion.identity);
			// The spark is used up, so each spark toggles the laser only once.
			myLoc.currentTile.hasSpark = false;
			switchedOn = !switchedOn;
		}
		LaserState();
	}

	private void LaserState()
	{
		if (switchedOn && !laserOn)
		{
			laserOn = true;
			ActivateLaser();
		}
		else if (!switchedOn && laserOn)
		{
			laserOn = false;
			DeactivateLaser();
		}
		GetComponent<Animator>().SetBool("On", laserOn);
	}

	private void ActivateLaser()
	{
		myLaserBits = new List<GameObject>();
		int stepX = 0;
		int stepY = 0;
		// The direction flags are tested in the order down, up, right, left; the first flag that
		// is set wins.
		if (lasDown)
		{
			stepY = -1;
			finalAdjust = new Vector3(0f, 0.5f, 0f);
		}
		else if (lasUp)
		{
			stepY = 1;
			finalAdjust = new Vector3(0f, -0.5f, 0f);
		}
		else if (lasRight)
		{
			stepX = 1;
			finalAdjust = new Vector3(-0.5f, 0f, 0f);
		}
		else if (lasLeft)
		{
			stepX = -1;
			finalAdjust = new Vector3(0.5f, 0f, 0f);
		}
		int tileX = myLoc.currentTile.indexX;
		int tileY = myLoc.currentTile.indexY;
		bool reachedEnd = false;
		while (!reachedEnd)
		{
			tileX += stepX;
			tileY += stepY;
			if (tileX >= myLoc.theMap.mapWidth - 1 || tileX < 0 || tileY >= myLoc.theMap.mapWidth - 1 || tileY < 0)
			{
				reachedEnd = true;
			}
			else if (myLoc.theMap.tileMap[tileX, tileY].myObject != null)
			{
				reachedEnd = true;
				// An occupied tile ends the beam. The end piece is placed there, and ContinueLaser
				// watches that tile until it empties. Every piece is pushed 10 units along z.
				StartCoroutine("ContinueLaser", myLoc.theMap.tileMap[tileX, tileY]);
				GameObject endBit = Object.Instantiate(myLaserObject, (Vector3)myLoc.theMap.tileMap[tileX, tileY].tilePosition + new Vector3(0f, 0f, 10f) + finalAdjust, Quaternion.identity);
				myLaserBits.Add(endBit);
			}
			else
			{
				GameObject laserBit = Object.Instantiate(myLaserObject, (Vector3)myLoc.theMap.tileMap[tileX, tileY].tilePosition + new Vector3(0f, 0f, 10f), Quaternion.identity);
				myLaserBits.Add(laserBit);
			}
		}
	}

	private IEnumerator ContinueLaser(Tile currentEnd)
	{
		while (currentEnd.myObject != null)
		{
			yield return null;
		}
		// Once the blocker is gone, the beam is torn down and rebuilt so it reaches the next
		// obstacle.
		DeactivateLaser();
		ActivateLaser();
	}

	private void DeactivateLaser()
	{
		// The tile watcher is stopped first, so a beam that was switched off is not rebuilt later.
		StopCoroutine("ContinueLaser");
		if (myLaserBits == null)
		{
			return;
		}
		foreach (GameObject myLaserBit in myLaserBits)
		{
			Object.Destroy(myLaserBit);
		}
	}

	public void DestroyProjector()
	{
		// Clears the tile's charge-device mark and the beam pieces before the projector is
		// destroyed.
		myLoc.currentTile.chargeDevice = false;
		DeactivateLaser();
		Object.Destroy(base.gameObject);
	}
}
