/*
 * Keeps a sprite blending from its current color to a randomly chosen entry of bitColors over
 * shiftTime seconds, then picking another, with no end. The renderer is cached in Awake and set to
 * the first entry in Start, so bitColors needs at least one element.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BitsDancerScript : MonoBehaviour
{
    public float shiftTime = 1.5f;
    SpriteRenderer myRenderer;
    public Color[] bitColors;
    public GameObject afterImage;

	void Awake ()
    {
        myRenderer = GetComponent<SpriteRenderer>();
	}

    void Start()
    {
        myRenderer.color = bitColors[0];
        StartCoroutine("ColorDance");
    }

    void AfterImageTrail()
    {

    }

    IEnumerator ColorDance()
    {
        Vector4 startingColor = myRenderer.color;
        Vector4 colorDest = bitColors[Random.Range(0, bitColors.Length)];
        float theTimer = 0;

        while (theTimer < shiftTime)
        {
            // Both ends take the renderer's current alpha each frame, so the blend changes only
            // the color and leaves alpha to other code.
            startingColor = new Vector4(startingColor.x, startingColor.y, startingColor.z,
                myRenderer.color.a);
            colorDest = new Vector4(colorDest.x, colorDest.y, colorDest.z,
                myRenderer.color.a);
            myRenderer.color = Vector4.Lerp(startingColor, colorDest, theTimer / shiftTime);
            theTimer += Time.deltaTime;
            yield return null;
        }

        StartCoroutine("ColorDance");
    }
}
