/*
 * Heals every beetle found on the bug layer within one unit of the cloud, once every 0.1 seconds,
 * and destroys the cloud after lifespan seconds. Awake starts the pulse and the self-destruct
 * timer together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealingCloudScript : MonoBehaviour
{
	public float lifespan = 4f;

	private void Awake()
	{
		StartCoroutine(EndCloud());
		InvokeRepeating("HealthPulse", 0.1f, 0.1f);
	}

	private void HealthPulse()
	{
		Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 1f, (1 << SkullptorScript.LAYER_BUG));
		// A beetle can have several colliders in range; this list makes each beetle heal only once
		// per pulse.
		List<SteadyBeetCon> healed = new List<SteadyBeetCon>();
		foreach (Collider2D hit in hits)
		{
			SteadyBeetCon beetle = hit.transform.root.GetComponent<SteadyBeetCon>();
			if (beetle == null || healed.Contains(beetle))
			{
				continue;
			}
			healed.Add(beetle);
			if (beetle.statusActive[2] || beetle.statusActive[0] || beetle.statusActive[1] || beetle.statusActive[3])
			{
				beetle.ClearAllStatus();
			}
			// Each pulse removes 0.05 damage, clamped at zero; over the default 4 seconds that is
			// about 40 pulses, or roughly 2.0 damage.
			beetle.currentDamage -= 0.05f;
			if (beetle.currentDamage < 0f)
			{
				beetle.currentDamage = 0f;
			}
			beetle.UpdateHealthAmount(false, false);
		}
	}

	private IEnumerator EndCloud()
	{
		yield return new WaitForSeconds(lifespan);
		Object.Destroy(base.gameObject);
	}
}
