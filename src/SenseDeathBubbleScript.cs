/*
 * While the sensei's tutorial is not a real fight, instantly kills any player-input beetle staying
 * in this trigger.
 */
using UnityEngine;

public class SenseDeathBubbleScript : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.transform.root.GetComponent<PlayerInputScript>() != null && transform.root.GetComponent<SenseiScript>().tutMan.realFight == false)
        {
            col.transform.root.GetComponent<SteadyBeetCon>().DeathNow(true, true, 0);
        }
    }
}
