/*
 * Trigger zone that passes the first beetle found inside it to its runestone while the stone holds
 * none.
 */
using UnityEngine;

public class RunestoneRadiusScript : MonoBehaviour
{
    public RunestoneScript myRSS;

    void OnTriggerStay2D(Collider2D col)
    {
        //Only check extremes: extremities and core
        if(col.gameObject.layer == SkullptorScript.LAYER_BUG || col.gameObject.layer == SkullptorScript.LAYER_BUGSPLOSION)
        {
            // Only claims a beetle when the stone is free, so a held beetle is never replaced.
            if(myRSS.myBeetle == null)
            {
                if(col.transform.root.GetComponent<SteadyBeetCon>())
                {
                    myRSS.GainBeetle(col.transform.root.GetComponent<SteadyBeetCon>());
                }
            }
        }
    }
}
