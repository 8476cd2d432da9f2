/*
 * Runs a thorn hazard that sets its parent animator's colour and orientation, draws random hit
 * points and registers with the terrain at its root position. Energy forms with a positive grade
 * each chip one point and fire a shard; at zero it bursts into eight shards and removes its
 * parent. Touching beetles without the rock powerup are killed by red thorns or poked away by
 * plain ones, at most once per half second per beetle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThornScript : MonoBehaviour
{
    public bool red;
    public bool horz = true;
    public Transform myForm;
    public Transform shrap;
    private float shrapForce = 10000f;
    private int hP = 50;
    private List<SteadyBeetCon> beetsIHit = new List<SteadyBeetCon>();

    private void Awake()
    {
        GetComponentInParent<Animator>().SetBool("RedThorn", red);
        GetComponentInParent<Animator>().SetBool("Horizontal", horz);

        // GetComponentInParent checks this object first, so myForm is this object's own Transform,
        // and poke directions are measured from it.
        myForm = GetComponentInParent<Transform>();
        // Upper bound 61 is excluded, giving 20 to 60 hits.
        hP = Random.Range(20, 61);

        Collider2D[] colliderList = Physics2D.OverlapPointAll(transform.root.position);

        foreach (Collider2D col in colliderList)
        {
            if (col.transform.root.gameObject.GetComponent<TerrainScript>() != null)
            {
                // Only the first collider whose root has a TerrainScript gets this thorn as
                // attThorns.
                col.transform.root.gameObject.GetComponent<TerrainScript>().attThorns = this;
                break;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<EnergyFormBase>() != null)
        {
            if (col.GetComponent<EnergyFormBase>().forceGrade > 0)
            {
                // The shard flies along the form's direction times its grade, then times
                // shrapForce; grade 2 heading (1, 0) gives (20000, 0).
                LaunchShrap(col.transform.position, col.GetComponent<EnergyFormBase>().finalDrection * col.GetComponent<EnergyFormBase>().forceGrade);
                hP--;

                if (hP <= 0)
                {
                    Destruct();
                }
            }
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.layer != SkullptorScript.LAYER_BUGSPLOSION)
        {
            if (col.transform.root.GetComponent<SteadyBeetCon>() != null)
            {
                if (col.transform.root.GetComponent<SteadyBeetCon>().currentPup != PowerupScript.PUP_ROCK)
                {
                    if (red == true)
                    {
                        // Red thorns kill on any collider but the feeler layer and advance
                        // mawUnlockProg on each kill.
                        if (col.gameObject.layer != SkullptorScript.LAYER_FEELER)
                        {
                            SkullptorScript.theSkullptor.mawUnlockProg++;
                            col.transform.root.GetComponent<SteadyBeetCon>().DeathNow(true, true, 1);
                        }
                    }
                    else
                    {
                        // Plain thorns poke only bug-layer colliders of beetles that are not
                        // sticking and not hit in the last half second.
                        if (col.gameObject.layer == SkullptorScript.LAYER_BUG && col.transform.root.GetComponent<SteadyBeetCon>().stickingFriction == false && beetsIHit.Contains(col.transform.root.GetComponent<SteadyBeetCon>()) == false)
                        {
                            StartCoroutine(ListHit(col.transform.root.GetComponent<SteadyBeetCon>()));

                            Vector2 pokeVect = Vector2.zero;
                            // Horizontal thorns push up or down and vertical ones left or right,
                            // away from the thorn; an exactly level beetle gets a zero vector.
                            if (horz == true)
                            {
                                if (col.transform.position.y > myForm.position.y)
                                {
                                    pokeVect = Vector2.up;
                                }
                                else
                                {
                                    if (col.transform.position.y < myForm.position.y)
                                    {
                                        pokeVect = -Vector2.up;
                                    }
                                }
                            }
                            else
                            {
                                if (col.transform.position.x > myForm.position.x)
                                {
                                    pokeVect = Vector2.right;
                                }
                                else
                                {
                                    if (col.transform.position.x < myForm.position.x)
                                    {
                                        pokeVect = -Vector2.right;
                                    }
                                }
                            }

                            col.transform.root.GetComponent<SteadyBeetCon>().ApplyAttack(1, 0, 1.5f, 1f, pokeVect, col.transform.root.GetComponent<SteadyBeetCon>().lastAttacker, false);
                        }
                    }
                }
            }
        }
    }

    IEnumerator ListHit(SteadyBeetCon hitBeet)
    {
        beetsIHit.Add(hitBeet);
        yield return new WaitForSeconds(.5f);
        beetsIHit.Remove(hitBeet);
    }

    public void Destruct()
    {

        LaunchShrap(transform.root.position, Vector2.up);
        LaunchShrap(transform.root.position, -Vector2.up);
        LaunchShrap(transform.root.position, Vector2.right);
        LaunchShrap(transform.root.position, -Vector2.right);
        // Diagonals have length about 0.71, so they fly weaker than the four axial shards.
        LaunchShrap(transform.root.position, new Vector2(.5f, .5f));
        LaunchShrap(transform.root.position, new Vector2(-.5f, .5f));
        LaunchShrap(transform.root.position, new Vector2(.5f, -.5f));
        LaunchShrap(transform.root.position, new Vector2(-.5f, -.5f));

        // Destroying the parent takes this thorn with it.
        Destroy(transform.parent.gameObject);
    }

    private void LaunchShrap(Vector3 spawnPoint, Vector2 direction)
    {
        Transform shrapClone = Instantiate(shrap, spawnPoint, Quaternion.identity);
        // Shards take the thorn's layer and are activated here, since a clone keeps the template's
        // active state.
        shrapClone.gameObject.layer = gameObject.layer;
        shrapClone.gameObject.SetActive(true);
        shrapClone.GetComponent<Rigidbody2D>().AddForce(direction * shrapForce);
    }
}
