/*
 * Lands the root beetle whenever this collider newly touches a ground, wall, hazard or
 * misc-terrain layer, passing its vertical velocity to Landing. Objects that carry a
 * TutTargetScript are skipped.
 */
using UnityEngine;

public class ContactLanderScript : MonoBehaviour
{
    private SteadyBeetCon bossScript;

    void Awake()
    {
        bossScript = transform.root.gameObject.GetComponent<SteadyBeetCon>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_WALL || col.gameObject.layer == SkullptorScript.LAYER_HAZARD || col.gameObject.layer == SkullptorScript.LAYER_MISC_TERRAIN)
        {
            if (!col.gameObject.GetComponent<TutTargetScript>())
            {
                bossScript.Landing(bossScript.GetComponent<Rigidbody2D>().velocity.y);
            }
        }
    }
}
