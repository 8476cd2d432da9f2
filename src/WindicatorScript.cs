/*
 * Picks a random wind animation when the object wakes and destroys the object three seconds after
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindicatorScript : MonoBehaviour
{
    private void Awake()
    {
        // Integer Range excludes 10, so the result is 0 to 9: a 0 (one in ten) selects type 3, and
        // any other value selects type 2.
        int res = Random.Range(0, 10);

        if (res == 0)
        {
            GetComponent<Animator>().SetInteger("WindType", 3);
        }
        else if (res < 4)
        {
            GetComponent<Animator>().SetInteger("WindType", 2);
        }
        else GetComponent<Animator>().SetInteger("WindType", 2);
    }

    private void Start()
    {
        StartCoroutine(Lifespan());
    }

    IEnumerator Lifespan()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
