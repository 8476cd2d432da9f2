/*
 * Pumps a jellyObject out half a unit below itself at random 5 to 10 second intervals. Any beetle
 * that touches the pump gets jelly status. Splat plays a sound, may drop a powerup based on the
 * powerup frequency setting, and removes the pump 0.2 seconds later.
 */
using System.Collections;
using UnityEngine;

public class JellyPumpScript : MonoBehaviour
{
	public GameObject jellyObject;

	public float splatPoint = 60f;

	private void Awake()
	{
		StartCoroutine("PumpJelly");
	}

	private IEnumerator PumpJelly()
	{
		yield return new WaitForSeconds(Random.Range(5f, 10f));
		// SpawnJelly runs as its own coroutine, so its 0.5 second animation delay does not push
		// back the next countdown.
		StartCoroutine(SpawnJelly());
		StartCoroutine("PumpJelly");
	}

	private IEnumerator SpawnJelly()
	{
		GetComponent<Animator>().SetTrigger("Pump");
		yield return new WaitForSeconds(0.5f);
		Object.Instantiate(jellyObject, base.transform.position + new Vector3(0f, -0.5f, 0f), Quaternion.identity);
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		Transform root = col.collider.transform.root;
		if (root.GetComponent<SteadyBeetCon>() != null)
		{
			// The beetle gets 6 seconds of jelly status, blamed on its last attacker.
			root.GetComponent<SteadyBeetCon>().SetStatusJelly(6f, root.GetComponent<SteadyBeetCon>().lastAttacker);
		}
	}

	public void Splat()
	{
		SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxFruitSplat);
		int odds = 11;
		if (SkullptorScript.theSkullptor.mpPowerupFreq == SkullptorScript.PUP_FREQ_RARE)
		{
			odds = 21;
		}
		else if (SkullptorScript.theSkullptor.mpPowerupFreq == SkullptorScript.PUP_FREQ_CONSTANT)
		{
			odds = 2;
		}
		// The int Random.Range excludes the upper bound, so the drop chance is 1 in odds: 1/11 by
		// default, 1/21 when rare, 1/2 when constant.
		if (Random.Range(0, odds) == 0)
		{
			SkullptorScript.theSkullptor.SpawnPowerup(0, base.transform.position, new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)));
		}
		StartCoroutine(CleanUpSelf());
	}

	private IEnumerator CleanUpSelf()
	{
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(0.1f);
		Object.Destroy(base.gameObject);
	}
}
