using UnityEngine;

public class BugFeetCollider : MonoBehaviour
{
    private SteadyBeetCon beetScript;

    void Awake()
    {
        beetScript = transform.root.GetComponent<SteadyBeetCon>();
    }

    /// <summary>
    /// On entering contact, landing is called only in stances 15, 12 or 9 and only on layers 14,
    /// 19, 17 or 13. The Stay handler below covers stances 7, 3 and 13 on any layer.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (beetScript.currentStance == SteadyBeetCon.STANCE_HOOK || beetScript.currentStance == SteadyBeetCon.STANCE_COMET || beetScript.currentStance == SteadyBeetCon.STANCE_PLUNGE)
        {
            if (col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_WALL || col.gameObject.layer == SkullptorScript.LAYER_HAZARD || col.gameObject.layer == SkullptorScript.LAYER_MISC_TERRAIN)
            {
                beetScript.Landing(beetScript.GetComponent<Rigidbody2D>().velocity.y);
            }
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if(beetScript.currentStance == SteadyBeetCon.STANCE_AIRBORNE || beetScript.currentStance == SteadyBeetCon.STANCE_KNOCKED|| beetScript.currentStance == SteadyBeetCon.STANCE_THROWN)
        {
                beetScript.Landing(beetScript.GetComponent<Rigidbody2D>().velocity.y);
        }
    }
}
