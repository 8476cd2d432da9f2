using UnityEngine;

public class BugFeetCollider : MonoBehaviour
{
    private SteadyBeetCon bossScript;

    void Awake()
    {
        bossScript = transform.root.GetComponent<SteadyBeetCon>();
    }

    /// <summary>
    /// On entering contact, landing is called only in stances 15, 12 or 9 and only on layers 14,
    /// 19, 17 or 13. The Stay handler below covers stances 7, 3 and 13 on any layer.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (bossScript.currentStance == 15 || bossScript.currentStance == 12 || bossScript.currentStance == 9)
        {
            if (col.gameObject.layer == 14 || col.gameObject.layer == 19 || col.gameObject.layer == 17 || col.gameObject.layer == 13)
            {
                bossScript.Landing(bossScript.GetComponent<Rigidbody2D>().velocity.y);
            }
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if(bossScript.currentStance == 7 || bossScript.currentStance == 3|| bossScript.currentStance == 13)
        {
                bossScript.Landing(bossScript.GetComponent<Rigidbody2D>().velocity.y);
        }
    }
}
