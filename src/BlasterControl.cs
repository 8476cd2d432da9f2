/*
 * AI controller for a grounded bot that fires charged horn blasts at player beetles. Two repeating
 * scans started in Awake cast ten-unit lines forward and diagonally up through the bug layer. A
 * hit on a beetle with playerNumber above zero starts a coroutine that holds a simulated horn
 * press past lV3AttackThresh and then releases it. Scans are skipped while chargingHado is set,
 * and BlasterUpdate zeroes vertical body input every 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlasterControl : AIControlScript
{
    public bool chargingHado;
    bool hopCooling;

    void Awake()
    {
        myScript = GetComponent<SteadyBeetCon>();

        InvokeRepeating ("BlasterUpdate", 0.1f, 0.1f);

        canFly = true;

        // Starting the cooler here sets hopCooling for the first 12 seconds after spawn, so Hop
        // does nothing in that window.
        StartCoroutine (HopCooler ());
        InvokeRepeating ("AimForward", 1, 0.5f);
        InvokeRepeating ("AimUp", 1.25f, 0.5f);
    }

    void BlasterUpdate()
    {
        myScript.bodyVertInput = 0;
    }

    void AimForward()
    {
        if (!chargingHado)
        {
            if (myScript.feetOnGround)
            {
                // The line runs ten units in the facing direction given by theOrienter's sign and
                // dips 0.25 below the body, catching beetles roughly level ahead.
                RaycastHit2D[] allHits = Physics2D.LinecastAll(transform.position, transform.position + new Vector3(myScript.theOrienter*10, -0.25f, 0), 1 << SkullptorScript.LAYER_BUG);

                for (int i = 0; i < allHits.Length; i++)
                {
                    if (allHits[i].transform.root.GetComponent<SteadyBeetCon>().playerNumber > 0)
                    {
                        StartCoroutine(BlastForward());
                    }
                }
            }
        }
    }

    void AimUp ()
	{
		if (!chargingHado) {
			if (myScript.feetOnGround) {
				RaycastHit2D[] allHits = Physics2D.LinecastAll (transform.position, transform.position + new Vector3 (myScript.theOrienter * 10, 10, 0), 1 << SkullptorScript.LAYER_BUG);

				for (int i = 0; i < allHits.Length; i++) {
					if (allHits [i].transform.root.GetComponent<SteadyBeetCon> ().playerNumber > 0) {
						StartCoroutine (BlastUp ());
					}
				}
			}
		}
	}

	void Hop()
	{
		if (!hopCooling) {
			myScript.Fly (true);
			StartCoroutine (HopCooler ());
		}
	}

	IEnumerator HopCooler()
	{
		hopCooling = true;
		yield return new WaitForSeconds (12);
		hopCooling = false;
	}

    IEnumerator BlastForward()
    {
        chargingHado = true;
        myScript.chargingHado = true;
        SimHornUp();
        // The press is held 0.1 seconds past lV3AttackThresh before ReleaseHornUp, and
        // chargingHado is cleared only after the release.
        yield return new WaitForSeconds(myScript.lV3AttackThresh + 0.1f);
        myScript.ReleaseHornUp();
        SimHornRelease();
        chargingHado = false;
    }

    IEnumerator BlastUp()
    {
        chargingHado = true;
        myScript.chargingHado = true;
		SimHornDown ();
		yield return new WaitForSeconds(myScript.lV3AttackThresh + 0.1f);
        myScript.ReleaseHornDown();
        SimHornRelease();
        chargingHado = false;
    }
}
