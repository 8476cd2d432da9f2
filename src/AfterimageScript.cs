/*
 * Fades the attached sprite out and then destroys its object. Alpha is set to startAlph, held for
 * startDelay seconds, then lowered every frame until it reaches zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfterimageScript : MonoBehaviour
{
    public float decRate = 0.05f;
    public float startAlph = 0.6f;
    SpriteRenderer myRend;
    public float startDelay;

    void Start()
    {
        myRend = GetComponent<SpriteRenderer>();
        myRend.color = new Color(myRend.color.r, myRend.color.g, myRend.color.b, startAlph);

        StartCoroutine("Lifespan");
    }

    IEnumerator Lifespan()
    {
        yield return new WaitForSeconds(startDelay);

        while (myRend.color.a > 0)
        {
            // Scaled by deltaTime, so alpha drops by decRate*100 per second: with 0.05 and a
            // starting alpha of 0.6 the fade lasts about 0.12 seconds.
            float alphaShift = myRend.color.a - (decRate * Time.deltaTime * 100);
            Color colorShift = new Color(myRend.color.r, myRend.color.g, myRend.color.b, alphaShift);
            myRend.color = colorShift;
            yield return null;
        }

        Destroy(gameObject);
    }
}
