/*
 * Marks its tile as a charge device once the map location is known. It then polls that tile and
 * turns each delivered spark into a flair and a healing cloud one unit above.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealerScript : MonoBehaviour
{
    public GameObject healingCloud;
    public GameObject chargeFlair;
    private MapLocatonUpdaterScript myLoc;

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

        // Adjacent generators set hasSpark on chargeDevice tiles when they do not emit a spark
        // onto them.
        myLoc.currentTile.chargeDevice = true;
        InvokeRepeating("CheckCharge", 1, 0.25f);
    }

    void CheckCharge()
    {
        if (myLoc.currentTile.hasSpark)
        {
            GameObject.Instantiate(chargeFlair, transform.position, Quaternion.identity);
            // Clearing the flag consumes the charge, so each spark yields one cloud.
            myLoc.currentTile.hasSpark = false;
            GameObject.Instantiate(healingCloud, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
        }
    }

    public void DestroyHealer()
    {
        myLoc.currentTile.chargeDevice = false;
        Destroy(gameObject);
    }

}
