using UnityEngine;

public class ContactLanderScript : MonoBehaviour
{
    private SteadyBeetCon beetScript;

    void Awake()
    {
        beetScript = transform.root.gameObject.GetComponent<SteadyBeetCon>();
    }

    /// <summary>
    /// Lands on layers 14, 19, 17 or 13 except tutorial targets, so hitting a target does not count
    /// as landing.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_WALL || col.gameObject.layer == SkullptorScript.LAYER_HAZARD || col.gameObject.layer == SkullptorScript.LAYER_MISC_TERRAIN)
        {
            if (!col.gameObject.GetComponent<TutTargetScript>())
            {
                beetScript.Landing(beetScript.GetComponent<Rigidbody2D>().velocity.y);
            }
        }
    }
}
