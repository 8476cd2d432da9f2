/*
 * A leaf cluster that can hide a powerup, fruit or thorns, shakes when brushed and scatters when
 * hit hard. With spawnHiddenObject set, Awake rolls once and spawns the winning item right away.
 * If the flag is off, or the roll yields nothing, a later Scatter may drop a rare rupee.
 * OnTriggerStay2D compares the squared speed of the touching root body against two thresholds.
 */
using System.Collections;
using UnityEngine;

public class LeafClusterScript : MonoBehaviour
{
	public bool spawnHiddenObject;

	public int powerupChance;

	public int fruitChance;

	public int thornChance;

	public GameObject randomPowerup;

	public GameObject fruit;

	public GameObject thornHorz;

	public GameObject thornVert;

	public GameObject scatteredSelf;

	private int detectorLayermask;

	private int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND;

	private int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL;

	private bool trySpawnRupee;

	public GameObject rupee;

	private void Awake()
	{
		// Ground and wall layers together; SpawnThorns uses this mask to find the branch the
		// cluster sits on.
		detectorLayermask = groundLayerCheck | wallLayerCheck;
		if (spawnHiddenObject)
		{
			SpawnHiddenObject();
			return;
		}
		trySpawnRupee = true;
	}

	private void SpawnHiddenObject()
	{
		// Each roll is 0 to 100 inclusive, made only when its chance is above zero. A zero chance
		// leaves its roll at 0, so it can never win.
		int powerupRoll = 0;
		int fruitRoll = 0;
		int thornRoll = 0;
		if (powerupChance > 0)
		{
			powerupRoll = Random.Range(0, 101);
		}
		if (fruitChance > 0)
		{
			fruitRoll = Random.Range(0, 101);
		}
		if (thornChance > 0)
		{
			thornRoll = Random.Range(0, 101);
		}
		// The powerup wins only if its roll beats both other rolls and exceeds 100 -
		// powerupChance. When it wins, a powerup is spawned and no rupee is allowed.
		if (powerupRoll <= fruitRoll || powerupRoll <= thornRoll || powerupRoll <= 100 - powerupChance)
		{
			// Fruit must beat both other rolls and exceed 100 - fruitChance. For example, with
			// fruitChance 30 and rolls of 40 for powerup, 85 for fruit and 10 for thorn, 85 > 70
			// and fruit spawns.
			if (fruitRoll > powerupRoll && fruitRoll > thornRoll && fruitRoll > 100 - fruitChance)
			{
				SpawnFruit();
			}
			else if (thornRoll > powerupRoll && thornRoll > fruitRoll && thornRoll > 100 - thornChance)
			{
				SpawnThorns();
			}
			else
			{
				// Ties and low rolls end here. Nothing hidden spawns, and the cluster becomes
				// eligible for a rupee.
				trySpawnRupee = true;
			}
		}
		else
		{
			SpawnPowerup();
		}
	}

	private void SpawnPowerup()
	{
		SkullptorScript.theSkullptor.SpawnPowerup(0, base.transform.position, Vector2.zero);
	}

	private void SpawnFruit()
	{
		Object.Instantiate(fruit, base.transform.position, Quaternion.identity);
	}

	private void SpawnThorns()
	{
		Collider2D[] hits = Physics2D.OverlapPointAll(base.transform.position, detectorLayermask);
		foreach (Collider2D hit in hits)
		{
			if (hit.transform.root.gameObject.GetComponent<TerrainScript>() != null)
			{
				TerrainScript terrain = hit.transform.root.gameObject.GetComponent<TerrainScript>();
				// Thorn direction follows branchType: 1 or 8 gives horizontal, 2 or 9 gives
				// vertical, and any other value gives none. Only the first terrain hit is used.
				if (terrain.branchType == 1 || terrain.branchType == 8)
				{
					Object.Instantiate(thornHorz, base.transform.position, Quaternion.identity);
				}
				else if (terrain.branchType == 2 || terrain.branchType == 9)
				{
					Object.Instantiate(thornVert, base.transform.position, Quaternion.identity);
				}
				break;
			}
		}
	}

	private void OnTriggerStay2D(Collider2D col)
	{
		// Only objects whose root has a Rigidbody2D count, and the atmosphere layer is ignored.
		if (col.transform.root.GetComponent<Rigidbody2D>() == null || col.gameObject.layer == SkullptorScript.LAYER_ATMOSPHERE)
		{
			return;
		}
		Rigidbody2D body = col.transform.root.GetComponent<Rigidbody2D>();
		// A squared speed of 100 is a speed of 10, and 8 is about 2.83. Speeds between the two
		// restart the 0.25 second shake, so steady brushing keeps it going.
		if (body.velocity.sqrMagnitude >= 100f)
		{
			Scatter();
		}
		else if (body.velocity.sqrMagnitude >= 8f)
		{
			StopCoroutine("ShakeLeaves");
			StartCoroutine("ShakeLeaves");
		}
	}

	public void Scatter()
	{
		Object.Instantiate(scatteredSelf, base.transform.position, Quaternion.identity);
		// The rupee chance is 1 in (100 + rupeesGot), for example 1/103 after three rupees. No
		// rupee drops if any bug collider is within one unit.
		if (trySpawnRupee && Random.Range(0, 100 + SkullptorScript.theSkullptor.rupeesGot) == 0 && !Physics2D.OverlapCircle(base.transform.position, 1f, (1 << SkullptorScript.LAYER_BUG)))
		{
			Object.Instantiate(rupee, base.transform.position, Quaternion.identity);
		}
		Object.Destroy(base.gameObject);
	}

	private IEnumerator ShakeLeaves()
	{
		GetComponent<Animator>().SetBool("Shuttering", true);
		yield return new WaitForSeconds(0.25f);
		GetComponent<Animator>().SetBool("Shuttering", false);
	}
}
