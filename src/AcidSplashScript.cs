/*
 * Spawns a short-lived acid splash that repeatedly scans a 0.5-radius circle over the ground,
 * wall, hazard and bug layers and affects each thing it finds once. With the default 0.4-second
 * lifetime, scans run at about 0.05, 0.2 and 0.35 seconds before Destroy ends them. Terrain, walls
 * and hazards are tracked by their own transform and beetles by their root, all in one hitList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AcidSplashScript : MonoBehaviour
{
    public float lifetime = 0.4f;
    private Vector3 center;
    int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND;
    int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL;
    int enviroLayerCheck = 1 << SkullptorScript.LAYER_HAZARD;
    int beetLayerCheck = 1 << SkullptorScript.LAYER_BUG;
    int toHitLayermask;
    public bool jellyAcid;
    public SteadyBeetCon causer;
    List<Transform> hitList;

    // Start is called before the first frame update
    void Start()
    {
        toHitLayermask = groundLayerCheck | wallLayerCheck | enviroLayerCheck | beetLayerCheck;
        hitList = new List<Transform>();
        // The scan centre is fixed at the spawn point, even if the splash moves.
        center = transform.position;
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxFruitSplat);
        StartCoroutine(Lifespan());
        InvokeRepeating("DisasterRadius", 0.05f, 0.15f);
    }
    private void DisasterRadius()
    {
        Collider2D[] hit = Physics2D.OverlapCircleAll(center, 0.5f, toHitLayermask);
        foreach (Collider2D found in hit)
        {
            HitMe(found);
        }
    }

    void HitMe(Collider2D col)
    {

        // Environment colliders are deduplicated per collider transform and return early, so they
        // never reach the beetle branch below.
        if (col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_WALL || col.gameObject.layer == SkullptorScript.LAYER_HAZARD)
        {
            if (!hitList.Contains(col.transform))
            {
                hitList.Add(col.transform);
                if (col.GetComponent<TerrainScript>())
                {
                    // Terrain takes a random 0.5 to 1.5 damage; cars take 1.
                    col.GetComponent<TerrainScript>().GetDamaged(Random.Range(0.5f, 1.5f), true);
                }
                if (col.GetComponent<CarScript>())
                {
                    col.GetComponent<CarScript>().TakeDamage(1);
                }
            }
            return;
        }
        if (hitList.Contains(col.transform.root))
        {
            return;
        }
        // The root is recorded before the beetle check, so any other body is also skipped on later
        // scans.
        hitList.Add(col.transform.root);
        GameObject hit = col.transform.root.gameObject;
        if (hit.GetComponent<SteadyBeetCon>())
        {
            // Each newly splashed beetle raises the unlock counter once, then gets jelly status (4
            // to 5) or acid status (3 to 6), credited to causer.
            SkullptorScript.theSkullptor.mawUnlockProg++;
            if (jellyAcid == true)
            {
                hit.GetComponent<SteadyBeetCon>().SetStatusJelly(Random.Range(4f, 5f), causer);
            }
            else
            {
                hit.GetComponent<SteadyBeetCon>().SetStatusAcid(Random.Range(3f, 6f), causer);
            }
        }

    }

    IEnumerator Lifespan()
    {
        yield return new WaitForSeconds(lifetime);
        Destroy(this.gameObject);
    }

}
