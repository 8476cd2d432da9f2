/*
 * Shows end caps on a machine piece toward each side that has no machine next to it. Each assigned
 * cap is set up in Awake and marked to be checked. Once the map location knows its tile, the tile
 * indices are stored and a check runs every 0.01 s. A cap is shown the first time its neighbour
 * has no machine, and that side is then never checked again, so caps are never hidden later.
 */
using UnityEngine;
using System.Collections;

public class MachineNubberScript : MonoBehaviour {

	public SpriteRenderer rightNub;
	public SpriteRenderer leftNub;
	public SpriteRenderer upNub;
	public SpriteRenderer downNub;

	bool checkRight;
	bool checkLeft;
	bool checkUp;
	bool checkDown;

	MapLocatonUpdaterScript myLoc;
	int myX;
	int myY;

	void Awake () {

		// Each cap gets its own Type value: down is 0, up 1, right 2 and left 3. All caps share
		// Theme 0.08 and sorting order 1.
		if (rightNub != null) {
			checkRight = true;
			rightNub.GetComponent<Animator> ().SetInteger ("Type", 2);
			rightNub.GetComponent<Animator> ().SetFloat ("Theme", .08f);
			rightNub.sortingOrder = 1;
		}
		if (leftNub != null) {
			checkLeft = true;
			leftNub.GetComponent<Animator> ().SetInteger ("Type", 3);
			leftNub.GetComponent<Animator> ().SetFloat ("Theme", .08f);
			leftNub.sortingOrder = 1;
		}
		if (upNub != null) {
			checkUp = true;
			upNub.GetComponent<Animator> ().SetInteger ("Type", 1);
			upNub.GetComponent<Animator> ().SetFloat ("Theme", .08f);
			upNub.sortingOrder = 1;
		}
		if (downNub != null) {
			checkDown = true;
			downNub.GetComponent<Animator> ().SetInteger ("Type", 0);
			downNub.GetComponent<Animator> ().SetFloat ("Theme", .08f);
			downNub.sortingOrder = 1;
		}

		myLoc = transform.root.GetComponent<MapLocatonUpdaterScript> ();
		StartCoroutine (WaitForLoc ());
	}

	IEnumerator WaitForLoc() {
		// The indices are valid only after the location updater has set a current tile, so this
		// waits frame by frame until it has.
		while (myLoc.currentTile == null) {
			yield return null;
		}

		myX = myLoc.currentTile.indexX;
		myY = myLoc.currentTile.indexY;

		InvokeRepeating ("CheckNubNeed", 0.01f, 0.01f);
	}

	void CheckNubNeed() {
		if (checkRight) {
			// A neighbour beyond the map edge counts as empty, so the cap is shown there.
			if (!CheckNeighbour (myX + 1, myY)) {
				rightNub.enabled = true;
				checkRight = false;
			}
		}

		if (checkLeft) {
			if (!CheckNeighbour (myX - 1, myY)) {
				leftNub.enabled = true;
				checkLeft = false;
			}
		}

		if (checkUp) {
			if (!CheckNeighbour (myX, myY + 1)) {
				upNub.enabled = true;
				checkUp = false;
			}
		}

		if (checkDown) {
			if (!CheckNeighbour (myX, myY - 1)) {
				downNub.enabled = true;
				checkDown = false;
			}
		}
	}

	bool CheckNeighbour(int x, int y) {
		// The first array dimension is treated as x and the second as y.
		if (x < 0 || y < 0 || x >= myLoc.theMap.tileMap.GetLength (0) || y >= myLoc.theMap.tileMap.GetLength (1)) {
			return false;
		}
		return CheckTile (myLoc.theMap.tileMap [x, y]);
	}

	/// <summary>
	/// A tile counts as occupied if it holds an object, or if a collider on layer 13 or 17 at its
	/// position has a FactoryMachineHealthScript. The collider check runs only when the tile has no
	/// object.
	/// </summary>
	bool CheckTile(Tile chTile) {
		bool hasAnyMachine = false;

		if (chTile.myObject != null) {
			hasAnyMachine = true;
		} else {
			foreach (Collider2D hit in Physics2D.OverlapPointAll(chTile.tilePosition, 1 << 13 | (1 << 17))) {
				if (hit.GetComponent<FactoryMachineHealthScript> ()) {
					hasAnyMachine = true;
					break;
				}
			}
		}

		return hasAnyMachine;

	}
}
