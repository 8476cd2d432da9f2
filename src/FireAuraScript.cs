/*
 * Spreads fire from a burning beetle. The aura registers itself on the root SteadyBeetCon and sets
 * each non-burning beetle it overlaps alight with a random value from 0.5 to 1.5. It hides itself
 * once statusActive[0] is false.
 */
using UnityEngine;

public class FireAuraScript : MonoBehaviour
{
    SteadyBeetCon beetScript;

    void Awake()
    {
        beetScript = transform.root.GetComponent<SteadyBeetCon>();
        beetScript.myFireAura = gameObject;
        // Polled every second, starting after one second, so the aura also hides when nothing
        // overlaps it.
        InvokeRepeating("CheckFire", 1f, 1f);
    }

    void CheckFire()
    {
        if(!beetScript.statusActive[0])
        {
            gameObject.SetActive(false);
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (beetScript.statusActive[0])
        {
            if(col.transform.root.GetComponent<SteadyBeetCon>())
            {
                SteadyBeetCon hitBeetle = col.transform.root.GetComponent<SteadyBeetCon>();
                if(!hitBeetle.statusActive[0]) hitBeetle.SetStatusFire(Random.Range(0.5f, 1.5f), beetScript);
            }
        }
        else gameObject.SetActive(false);
    }
}
