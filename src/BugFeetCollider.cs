/*
 * Reports touchdowns from the feet collider to the root beetle's SteadyBeetCon by calling Landing
 * with the beetle's current vertical velocity.
 */
using UnityEngine;

public class BugFeetCollider : MonoBehaviour
{
    private SteadyBeetCon bossScript;

    void Awake()
    {
        bossScript = transform.root.GetComponent<SteadyBeetCon>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // A new contact ends a hook, comet or plunge only when the touched object is on a ground,
        // wall, hazard or misc-terrain layer.
        if (bossScript.currentStance == SteadyBeetCon.STANCE_HOOK || bossScript.currentStance == SteadyBeetCon.STANCE_COMET || bossScript.currentStance == SteadyBeetCon.STANCE_PLUNGE)
        {
            if (col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_WALL || col.gameObject.layer == SkullptorScript.LAYER_HAZARD || col.gameObject.layer == SkullptorScript.LAYER_MISC_TERRAIN)
            {
                bossScript.Landing(bossScript.GetComponent<Rigidbody2D>().velocity.y);
            }
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        // While contact lasts, the airborne, knocked and thrown stances land on anything touched,
        // with no layer filter.
        if(bossScript.currentStance == SteadyBeetCon.STANCE_AIRBORNE || bossScript.currentStance == SteadyBeetCon.STANCE_KNOCKED|| bossScript.currentStance == SteadyBeetCon.STANCE_THROWN)
        {
                bossScript.Landing(bossScript.GetComponent<Rigidbody2D>().velocity.y);
        }
    }
}
