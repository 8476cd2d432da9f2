/*
 * Shrinks the object from 15 times to normal scale over a quarter second of unscaled time, so it
 * still plays while the time scale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpotlightZoomScript : MonoBehaviour
{
    private void Awake()
    {
        StartCoroutine(ZoomIn());
    }

    IEnumerator ZoomIn()
    {
        float timer = 0;
        float zoomTime = 0.25f;
        Vector3 maxSize = new Vector3(15, 15, 15);
        Vector3 normSize = new Vector3(1, 1, 1);
        
        while (timer < zoomTime)
        {
            transform.localScale = Vector3.Lerp(maxSize, normSize, (timer/zoomTime));
            timer += Time.unscaledDeltaTime;
            yield return null;
        }

        // Snaps to the exact size, because the last lerp step stops short of 1.
        transform.localScale = normSize;
    }
}
