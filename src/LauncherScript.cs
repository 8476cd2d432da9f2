/*
 * A map-tile device that fires a rocket when its tile receives a spark. Once its tile is known, it
 * marks the tile as a charge device and checks it every 0.5 seconds. A spark that arrives while
 * the launcher is not cooling is used up and starts Launch. Launch plays the animation, waits 1.6
 * seconds, spawns rocketObject launchSpacer units away in the first direction flag that is set,
 * then clears the cooldown.
 */
using System.Collections;
using UnityEngine;

public class LauncherScript : MonoBehaviour
{
	public GameObject chargeFlair;

	private MapLocatonUpdaterScript myLoc;

	public bool launchRight;

	public bool launchLeft;

	public bool launchUp;

	public bool launchDown;

	private float launchSpacer = 2f;

	/// <summary>
	/// Set from the spark until the rocket spawns. Sparks that arrive during the 1.6 second wind-up
	/// stay on the tile for a later check.
	/// </summary>
	private bool launchCooling;

	public GameObject rocketObject;

	private void Awake()
	{
		myLoc = GetComponent<MapLocatonUpdaterScript>();
		StartCoroutine(WaitForTile());
	}

	private IEnumerator WaitForTile()
	{
		while (myLoc.currentTile == null)
		{
			yield return null;
		}
		myLoc.currentTile.chargeDevice = true;
		InvokeRepeating("CheckCharge", 1f, 0.5f);
	}

	private void CheckCharge()
	{
		if (!launchCooling && myLoc.currentTile.hasSpark)
		{
			Object.Instantiate(chargeFlair, base.transform.position, Quaternion.identity);
			launchCooling = true;
			myLoc.currentTile.hasSpark = false;
			StartCoroutine(Launch());
		}
	}

	private IEnumerator Launch()
	{
		GetComponent<Animator>().SetTrigger("Launch");
		yield return new WaitForSeconds(1.6f);
		// Flags are checked in the order right, left, up, down. If none is set, no rocket spawns,
		// but the cooldown still clears.
		if (launchRight)
		{
			Object.Instantiate(rocketObject, base.transform.position + new Vector3(launchSpacer, 0f, 0f), Quaternion.identity);
		}
		else if (launchLeft)
		{
			Object.Instantiate(rocketObject, base.transform.position + new Vector3(0f - launchSpacer, 0f, 0f), Quaternion.identity);
		}
		else if (launchUp)
		{
			Object.Instantiate(rocketObject, base.transform.position + new Vector3(0f, launchSpacer, 0f), Quaternion.identity);
		}
		else if (launchDown)
		{
			Object.Instantiate(rocketObject, base.transform.position + new Vector3(0f, 0f - launchSpacer, 0f), Quaternion.identity);
		}
		launchCooling = false;
	}

	public void DestroyLauncher()
	{
		// Releases the tile's charge-device mark before the launcher is destroyed.
		myLoc.currentTile.chargeDevice = false;
		Object.Destroy(base.gameObject);
	}
}
