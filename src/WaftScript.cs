/*
 * Gives an airborne body small random pushes at short random intervals until a ground collider
 * sits just beneath it. The ground check runs before each wait, and each round starts a fresh
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaftScript : MonoBehaviour
{
    
    public float waftAmount = 0.1f;
    public Vector2 waftTimeRange = new Vector2(0.01f, 0.05f);
    private void Start()
    {
        StartCoroutine(Waft());
    }

    IEnumerator Waft()
    {
        // Probes a point 0.1 units below the pivot, and any ground-layer collider there ends the
        // wafting for good.
        Collider2D[] col = Physics2D.OverlapPointAll(new Vector2(transform.position.x, transform.position.y - 0.1f));

        bool groundedCube = false;
        foreach (var c in col)
        {
            if (c.gameObject.layer == SkullptorScript.LAYER_GROUND)
            {
                groundedCube = true;
                break;
            }
        }

        if (!groundedCube)
        {
            yield return new WaitForSeconds(Random.Range(waftTimeRange.x, waftTimeRange.y));

            float x = Random.Range(-waftAmount, waftAmount);
            float y = Random.Range(-waftAmount, waftAmount);
            
            GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));
            
            StartCoroutine(Waft());
        }
    }
}
