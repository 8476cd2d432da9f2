/*
 * Makes a sprite's alpha swing between minAlpha and maxAlpha with no end. StartPulse picks the
 * direction from which side of the midpoint the current alpha sits and starts AlphaPulse.
 * AlphaPulse optionally holds, blends alpha over dimTime or brightenTime, then calls StartPulse
 * again, so the two run as a loop. Red, green and blue are read fresh each frame, so only alpha is
 * driven.
 */
using UnityEngine;
using System.Collections;

public class AlphaPulseScript : MonoBehaviour
{
    public bool pausePulse;
    SpriteRenderer myRenderer;

    public float minAlpha;
    public float maxAlpha = 1;
    public float holdTime = 0.25f;
    public float brightenTime = 0.25f;
    public float dimTime = 1.5f;
    float shiftTime;

    float currentHold;
    public bool holdMax;
    public bool holdMin;

    void Start()
    {
        myRenderer = GetComponent<SpriteRenderer>();
        StartPulse();
    }

    void StartPulse ()
    {
        // With min 0 and max 1 the midpoint is 0.5: alpha 1 dims toward 0 over dimTime, and alpha
        // 0 brightens toward 1 over brightenTime.
        if (myRenderer.color.a > (minAlpha + maxAlpha) / 2)
        {
            // holdMax delays the dim that starts near the top; holdMin delays the brighten that
            // starts near the bottom.
            if (holdMax)
            {
                currentHold = holdTime;
            }
            else
            {
                currentHold = 0f;
            }
            shiftTime = dimTime;
            StartCoroutine(AlphaPulse(minAlpha));
        }
        else
        {
            if (holdMin)
            {
                currentHold = holdTime;
            }
            else
            {
                currentHold = 0f;
            }
            shiftTime = brightenTime;
            StartCoroutine(AlphaPulse(maxAlpha));
        }
    }

    IEnumerator AlphaPulse(float destAlpha)
    {
        Vector4 startingColor = new Vector4(myRenderer.color.r,
            myRenderer.color.g,
            myRenderer.color.b,
            myRenderer.color.a);

        Vector4 colorDest = new Vector4(myRenderer.color.r,
            myRenderer.color.g,
            myRenderer.color.b,
            destAlpha);

        float theTimer = 0f;

        yield return new WaitForSeconds(currentHold);

        while (theTimer < shiftTime)
        {
            // While paused, alpha is left alone but the timer below still runs, so paused time is
            // taken out of the current shift.
            if (!pausePulse)
            {
                myRenderer.color = Vector4.Lerp(new Vector4(myRenderer.color.r,
                    myRenderer.color.g,
                    myRenderer.color.b,
                    startingColor.w),
                    new Vector4(myRenderer.color.r,
                    myRenderer.color.g,
                    myRenderer.color.b,
                    colorDest.w), theTimer / shiftTime);
            }

            theTimer += Time.deltaTime;
            yield return null;
        }
        StartPulse();
    }
}
