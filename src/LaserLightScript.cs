/*
 * Sets 5 seconds of fire, blamed on the last attacker, on any beetle in this trigger, unless the
 * collider is on the feeler layer or statusActive[0] is set.
 */
using UnityEngine;

public class LaserLightScript : MonoBehaviour
{
	private void OnTriggerStay2D(Collider2D col)
	{
		SteadyBeetCon steadyBeetCon = col.transform.root.gameObject.GetComponent<SteadyBeetCon>();
		if (steadyBeetCon != null && col.gameObject.layer != SkullptorScript.LAYER_FEELER && !steadyBeetCon.statusActive[0])
		{
			steadyBeetCon.SetStatusFire(5f, steadyBeetCon.lastAttacker);
		}
	}
}
