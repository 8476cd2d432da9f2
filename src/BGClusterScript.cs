/*
 * Background cluster that swaps itself for its scattered prefab when a fast physics body passes
 * through its trigger, except in the factory world.
 */
using UnityEngine;

public class BGClusterScript : MonoBehaviour
{
    public GameObject scatteredSelf;

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.transform.root.GetComponent<Rigidbody2D>() && col.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE)
        {
            // The threshold is the root body's squared speed, so about 44.7 units per second or
            // more.
            if (col.transform.root.GetComponent<Rigidbody2D>().velocity.sqrMagnitude >= 2000)
            {
                Scatter();
            }
        }
    }

    public void Scatter()
    {
        if (SkullptorScript.theSkullptor.currWorld != SkullptorScript.WORLD_FACTORY)
        {
            Instantiate(scatteredSelf, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
