/*
 * Builds a cloud terrain tile that changes its look to match nearby clouds and can be destroyed by
 * damage. Once the level map reports ready, CheckSides casts one-unit rays in the four directions
 * to find cloud tiles with a different root. It passes the results to the Animator and then to
 * CheckNubs, which turns the corner nub objects on or off. Collisions and energy triggers lower a
 * random hit-point pool through HitCloud. A destroyed cloud asks the clouds around it to recheck
 * their sides and leaves a corpse prefab behind.
 */
using UnityEngine;
using System.Collections;

public class CloudTerrainScript : MonoBehaviour {
    /// <summary>
    /// These indices select entries in openSides, and each SIDE_ name matches the Animator bool of
    /// the same direction.
    /// </summary>
    private const int SIDE_TOP = 0;
    private const int SIDE_LEFT = 1;
    private const int SIDE_RIGHT = 2;
    private const int SIDE_BOTTOM = 3;

    /// <summary>
    /// An entry is true when another cloud with a different root lies within one unit on that side.
    /// It is false when there is no such cloud.
    /// </summary>
    private bool[] openSides;
    /// <summary>
    /// Collision speed is divided by this value to get damage, so a relative speed of 100 deals 1
    /// point.
    /// </summary>
    private float damagePoint = 100f;
    
    public Color[] myColors;
    private Animator myAnim;
    public GameObject cloudNubNE;
    public GameObject cloudNubNW;
    public GameObject cloudNubSE;
    public GameObject cloudNubSW;
    public GameObject cloudCorpse;

    /// <summary>
    /// The starting pool of 1 is shifted in Awake to somewhere between 0.9 and 2.5.
    /// </summary>
    private float cloudHP = 1;
    private float flashSpeed = 0.05f;
    private float flashAmount = 0.5f;

    void Awake() {
        myAnim = GetComponent<Animator>();
        openSides = new bool[4];
        // For example, a roll of 0.7 gives 1.7 HP. That cloud survives one 1.5 energy hit and
        // breaks on the next.
        cloudHP += Random.Range(-0.1f, 1.5f);
    }

    void Start () {
        StartCoroutine(WaitForFirstCheck());
    }

    /// <summary>
    /// Ray checks before the level map is ready could miss clouds that have not been placed yet, so
    /// this polls once per frame until the map reports ready.
    /// </summary>
    IEnumerator WaitForFirstCheck() {
        while (!SkullptorScript.theSkullptor.levelManager.levelMap.ready) {
            yield return null;
        }
        CheckSides();
    }

    public void CallCheckSides() {
        StartCoroutine(CallCheckSidesDelay());
    }

    /// <summary>
    /// The short wait lets a cloud destroyed this frame be removed before the rays run, so the
    /// recheck does not still see it as a neighbour.
    /// </summary>
    IEnumerator CallCheckSidesDelay() {
        yield return new WaitForSeconds(0.001f);
        CheckSides();
    }

    /// <summary>
    /// Each direction runs the same test: one RaycastAll of length 1 on the misc-terrain layer,
    /// stopping at the first hit that has a CloudTerrainScript under another root.
    /// </summary>
    void CheckSides() {
        
        RaycastHit2D[] checkResults = Physics2D.RaycastAll(transform.position, Vector2.up, 1, 1 << SkullptorScript.LAYER_MISC_TERRAIN);
        bool foundCloud = false;
        foreach (RaycastHit2D myHit in checkResults) {
            if (myHit.transform.gameObject.GetComponent<CloudTerrainScript>()) {
                // Hits that share this cloud's root are skipped, so the cloud's own colliders
                // never count as a neighbour.
                if (myHit.transform.root != transform.root) {
                    openSides[SIDE_TOP] = true;
                    foundCloud = true;
                    break;
                }
            }
        }
        // The flag is cleared explicitly so that a neighbour which has since disappeared turns
        // that side back off.
        if (!foundCloud) {
            openSides[SIDE_TOP] = false;
        }

        foundCloud = false;
        RaycastHit2D[] checkResultsLeft = Physics2D.RaycastAll(transform.position, Vector2.left, 1, 1 << SkullptorScript.LAYER_MISC_TERRAIN);
        foreach (RaycastHit2D myHit in checkResultsLeft) {
            if (myHit.transform.gameObject.GetComponent<CloudTerrainScript>()) {
                if (myHit.transform.root != transform.root) {
                    openSides[SIDE_LEFT] = true;
                    foundCloud = true;
                    break;
                }
            }
        }
        if (!foundCloud) {
            openSides[SIDE_LEFT] = false;
        }

        foundCloud = false;
        RaycastHit2D[] checkResultsRight = Physics2D.RaycastAll(transform.position, Vector2.right, 1, 1 << SkullptorScript.LAYER_MISC_TERRAIN);
        foreach (RaycastHit2D myHit in checkResultsRight) {
            if (myHit.transform.gameObject.GetComponent<CloudTerrainScript>()) {
                if (myHit.transform.root != transform.root) {
                    openSides[SIDE_RIGHT] = true;
                    foundCloud = true;
                    break;
                }
            }
        }
        if (!foundCloud) {
            openSides[SIDE_RIGHT] = false;
        }

        RaycastHit2D[] checkResultsDown = Physics2D.RaycastAll(transform.position, Vector2.down, 1, 1 << SkullptorScript.LAYER_MISC_TERRAIN);
        foundCloud = false;
        foreach (RaycastHit2D myHit in checkResultsDown) {
            if (myHit.transform.gameObject.GetComponent<CloudTerrainScript>()) {
                if (myHit.transform.root != transform.root) {
                    openSides[SIDE_BOTTOM] = true;
                    foundCloud = true;
                    break;
                }
            }
        }
        if (!foundCloud) {
            openSides[SIDE_BOTTOM] = false;
        }

        myAnim.SetBool("OpenTop", openSides[SIDE_TOP]);
        myAnim.SetBool("OpenLeft", openSides[SIDE_LEFT]); 
        myAnim.SetBool("OpenRight", openSides[SIDE_RIGHT]);
        myAnim.SetBool("OpenBottom", openSides[SIDE_BOTTOM]);

        // CheckNubs reads the flags set just above, so it has to run after them.
        CheckNubs();
    }

    /// <summary>
    /// A corner nub is shown only when both sides next to that corner have neighbours but the
    /// diagonal cell is empty. For example, clouds to the left and below with nothing at (-1,-1)
    /// turn on the SW nub, and a cloud at that diagonal keeps it off.
    /// </summary>
    void CheckNubs() {
        // This probe is taken before the flag tests. The later corners replace it with their own
        // diagonal probes.
        Collider2D[] overlaps = Physics2D.OverlapPointAll(transform.position + new Vector3(-1, -1, 0), 1 << SkullptorScript.LAYER_MISC_TERRAIN);
        bool checkOpen = true;
        if (openSides[SIDE_LEFT]) {
            if (openSides[SIDE_BOTTOM]) {
                foreach (Collider2D overlap in overlaps) {
                    if (overlap.transform.gameObject.GetComponent<CloudTerrainScript>()) {
                        if (overlap.transform.root != transform.root) {
                            checkOpen = false;
                            break;
                        }
                    }
                }
                cloudNubSW.SetActive(checkOpen);
            }else {
                cloudNubSW.SetActive(false);
            }
            // checkOpen is set back to true so the result for the SW corner does not carry over
            // into the NW test.
            checkOpen = true;
            if (openSides[SIDE_TOP]) {
                overlaps = Physics2D.OverlapPointAll(transform.position + new Vector3(-1, 1, 0), 1 << SkullptorScript.LAYER_MISC_TERRAIN);
                foreach (Collider2D overlap in overlaps) {
                    if (overlap.transform.gameObject.GetComponent<CloudTerrainScript>()) {
                        if (overlap.transform.root != transform.root) {
                            checkOpen = false;
                            break;
                        }
                    }
                }
                cloudNubNW.SetActive(checkOpen);
            }else {
                cloudNubNW.SetActive(false);
            }
        }else {
            cloudNubNW.SetActive(false);
            cloudNubSW.SetActive(false);
        }
        if (openSides[SIDE_RIGHT]) {
            if (openSides[SIDE_BOTTOM]) {
                overlaps = Physics2D.OverlapPointAll(transform.position + new Vector3(1, -1, 0), 1 << SkullptorScript.LAYER_MISC_TERRAIN);
                checkOpen = true;
                foreach (Collider2D overlap in overlaps) {
                    if (overlap.transform.gameObject.GetComponent<CloudTerrainScript>()) {
                        if (overlap.transform.root != transform.root) {
                            checkOpen = false;
                            break;
                        }
                    }
                }
                cloudNubSE.SetActive(checkOpen);
            }else {
                cloudNubSE.SetActive(false);
            }
            checkOpen = true;
            if (openSides[SIDE_TOP]) {
                overlaps = Physics2D.OverlapPointAll(transform.position + new Vector3(1, 1, 0), 1 << SkullptorScript.LAYER_MISC_TERRAIN);
                foreach (Collider2D overlap in overlaps) {
                    if (overlap.transform.gameObject.GetComponent<CloudTerrainScript>()) {
                        if (overlap.transform.root != transform.root) {
                            checkOpen = false;
                            break;
                        }
                    }
                }
                cloudNubNE.SetActive(checkOpen);
            }else {
                cloudNubNE.SetActive(false);
            }
        }else {
            cloudNubNE.SetActive(false);
            cloudNubSE.SetActive(false);
        }
    }

    /// <summary>
    /// Damage that brings HP to zero or below destroys the cloud at once. Smaller hits only trigger
    /// the flash.
    /// </summary>
    public void HitCloud(float damage) {
        cloudHP -= damage;
        if (cloudHP <= 0) {
            DestroyCloud();
        }else {
            StartCoroutine(DamageFlash());
        }
    }

    /// <summary>
    /// The material's _FlashAmount is set to 0.5 for 0.05 seconds and then back to 0.
    /// </summary>
    IEnumerator DamageFlash() {
        GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", flashAmount);
        yield return new WaitForSeconds(flashSpeed);
        GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0);
    }

    void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE) {
            // A relative speed of 120 gives 1.2 damage. Anything at or below 0.5 (speed 50) is
            // ignored, and contacts with the atmosphere layer never count.
            float damage = col.relativeVelocity.magnitude / damagePoint;
            if (damage > 0.5f) {
                HitCloud(damage);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.layer == SkullptorScript.LAYER_BUGSPLOSION) {
            int forceGrade = 0;
            GameObject energyParent = col.gameObject;
            if (energyParent.GetComponent<EnergyFormBase>()) {
                forceGrade = energyParent.GetComponent<EnergyFormBase>().forceGrade;
                TriggerHit(forceGrade);
            }
        }
    }

    /// <summary>
    /// Force grade 0 chips 0.1 HP, so it takes many hits. Grade 1 removes 1.5, which may or may not
    /// be enough given the 0.9–2.5 range. Grade 2 removes 100, which always destroys the cloud. Any
    /// other grade does nothing.
    /// </summary>
    void TriggerHit(int strength) {
        if (strength == 0) {
            HitCloud(0.1f);
        }else if (strength == 1) {
            HitCloud(1.5f);
        }else if (strength == 2) {
            HitCloud(100f);
        }
    }

    void DestroyCloud() {
        // The box spans one unit on every side, covering the four direct neighbours and the four
        // diagonals whose nubs may need to change.
        Collider2D[] overlaps = Physics2D.OverlapAreaAll(new Vector2(transform.position.x, transform.position.y) + new Vector2(-1, 1), new Vector2(transform.position.x, transform.position.y) + new Vector2(1, -1), 1 << SkullptorScript.LAYER_MISC_TERRAIN);
        foreach (Collider2D col in overlaps) {
            if (col.GetComponent<CloudTerrainScript>()) {
                col.GetComponent<CloudTerrainScript>().CallCheckSides();
            }
        }

        Instantiate(cloudCorpse, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }
}
