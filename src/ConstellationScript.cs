/*
 * Draws constellation lines between stars, and hides them while a star is covered by a blocker.
 * Each star polls for overlapping ConstellationBlockerScript roots every 0.1 seconds. It also
 * polls its optional north and east partners every 0.01 seconds, spawning the line segments to a
 * partner when both are unblocked and clearing them otherwise. Each star owns its north and east
 * lines and sets the southLine or westLine flag on its partner. The halo then shows on any
 * unblocked star that has at least one line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConstellationScript : MonoBehaviour {
    
    public ConstellationScript northStar;
    public ConstellationScript eastStar;
    private List<GameObject> northLines = new List<GameObject>();
    private List<GameObject> eastLines = new List<GameObject>();
    /// <summary>
    /// These flags start as true, so the first check that finds both stars unblocked spawns the
    /// lines.
    /// </summary>
    private bool clearedNorth = true;
    private bool clearedEast = true;
    public GameObject horzConstLineObject;
    public GameObject vertConstLineObject;
    public GameObject myHalo;

    public bool blocked; 

    public bool westLine;
    public bool southLine;
    private bool eastLine;
    private bool northLine;

	void Awake () {
        // The check polls only run when a partner is assigned in the inspector, so northStar and
        // eastStar are never dereferenced while null.
        InvokeRepeating("CheckBlocked", 0.01f, 0.1f);
        
        if (northStar != null) {
            InvokeRepeating("CheckNorth", 0.02f, 0.01f);
        }
        if (eastStar != null) {
            InvokeRepeating("CheckEast", 0.02f, 0.01f);
        }
	}

    /// <summary>
    /// The halo is switched only when its state has to change: off when the star is blocked or has
    /// no lines, on when it is unblocked with at least one line.
    /// </summary>
    void HaloCheck() {
        if (myHalo.activeInHierarchy) {
            if (blocked || (!westLine && !southLine && !eastLine && !northLine)) {
                myHalo.SetActive(false);
            }
        }else {
            if (!blocked) {
                if (westLine || southLine || eastLine || northLine) {
                    myHalo.SetActive(true);
                }
            }
        }
    }

    void CheckBlocked() {
        // The overlap uses a 0.1 radius at the star's centre with layer mask 270336. Any hit whose
        // root has ConstellationBlockerScript marks the star as blocked.
        Collider2D[] checkHitOvs = Physics2D.OverlapCircleAll(transform.position, 0.1f, 270336);
        bool foundBlocker = false;
        foreach (Collider2D ov in checkHitOvs) {
            if (ov.transform.root.GetComponent<ConstellationBlockerScript>()) {
                foundBlocker = true;
                break;
            }
        }
        blocked = foundBlocker;
        GetComponent<Animator>().SetBool("Active", !blocked);
        HaloCheck();
    }

    void CheckNorth() {
        // The cleared flag makes spawning and clearing happen once per change of state, not on
        // every 0.01-second poll.
        if (blocked || northStar.blocked) {
            if (!clearedNorth) {
                clearedNorth = true;
                ClearNorthLines();

                northLine = false;
                northStar.southLine = false;
            }
        }else{
            if (clearedNorth) {
                clearedNorth = false;
                SpawnNorthLines();

                northLine = true;
                northStar.southLine = true;
            }
        }
    }

    void CheckEast() {
        if (blocked || eastStar.blocked) {
            if (!clearedEast) {
                clearedEast = true;
                ClearEastLines();

                eastLine = false;
                eastStar.westLine = false;
            }
        }else {
            if (clearedEast) {
                clearedEast = false;
                SpawnEastLines();

                eastLine = true;
                eastStar.westLine = true;
            }
        }
    }

    void ClearNorthLines() {
        for (int i = 0; i < northLines.Count; i++) {
            Destroy(northLines[i]);
        }
    }

    void SpawnNorthLines() {
        northLines = new List<GameObject>();
        // Both positions are truncated to integers before subtracting. A star at y=2 with its
        // partner at y=6 gives 4, which produces segments at offsets 1, 2 and 3 between the two
        // stars.
        int yDis = (int)northStar.transform.position.y - (int)transform.position.y;
        for (int i = 1; i < yDis; i++) {
            StartCoroutine(SpawnNorthSegment(transform.position + new Vector3(0, i, 0)));
        }
    }

    IEnumerator SpawnNorthSegment(Vector3 segCenter) {
        // Each segment waits while a 0.2-by-1 box at its cell overlaps anything in mask 167936. It
        // gives up if the lines are cleared in the meantime.
        while ((Physics2D.OverlapArea(segCenter + new Vector3(-0.1f, -0.5f, 0), segCenter + new Vector3(0.1f, 0.5f, 0), 167936)) && !clearedNorth) {
            yield return null;
        }
        if (!clearedNorth) {
            northLines.Add(Instantiate(vertConstLineObject, segCenter, Quaternion.identity));
        }
    }

    void ClearEastLines() {
        for (int i = 0; i < eastLines.Count; i++) {
            Destroy(eastLines[i]);
        }
    }

    void SpawnEastLines() {
        eastLines = new List<GameObject>();
        // This works like the north case. An x distance of 3 gives segments at offsets 1 and 2.
        int xDis = (int)eastStar.transform.position.x - (int)transform.position.x;
        for (int i = 1; i < xDis; i++) {
            StartCoroutine(SpawnEastSegment(transform.position + new Vector3(i, 0, 0)));
        }
    }

    IEnumerator SpawnEastSegment(Vector3 segCenter) {
        while ((Physics2D.OverlapArea(segCenter + new Vector3(-0.5f, -0.1f, 0), segCenter + new Vector3(0.5f, 0.1f, 0), 167936)) && !clearedEast) {
            yield return null;
        }
        if (!clearedEast) {
            eastLines.Add(Instantiate(horzConstLineObject, segCenter, Quaternion.identity));
        }
    }
}
