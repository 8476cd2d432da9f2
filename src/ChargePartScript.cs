/*
 * At Start, gives the object one upward push whose strength is random between forceRange.x and
 * forceRange.y, and destroys the object lifeSpan seconds later.
 */
using UnityEngine;
using System.Collections;

public class ChargePartScript : MonoBehaviour
{
    public float lifeSpan = 120;
    public Vector2 forceRange = new Vector2(5, 20);
    // Use this for initialization
    void Start()
    {
        StartCoroutine("EndLove");
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * Random.Range(forceRange.x, forceRange.y));
    }

    IEnumerator EndLove()
    {
        yield return new WaitForSeconds(lifeSpan);

        Destroy(gameObject);
    }
}
