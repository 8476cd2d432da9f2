/*
 * Drives a runestone's three shader colours. By default it shows a fixed palette; when its radius
 * trigger reports a beetle, it fades to that player's colours and pulses brightness. UpdateColor
 * runs every 0.1 s: it drops the beetle once it is 3 or more units away or destroyed, then pushes
 * the current colours times brightness to the material. The coroutines only change those values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunestoneScript : MonoBehaviour
{
    SkullptorScript theSkullptor;
    Color[] defaultColors;
    Color[] currentColors;
    Color[] targColors;
    float brightness = 1f;
    float pulseAmount = 0.01f;
    float shiftTime = 0.5f;
    public SteadyBeetCon myBeetle;
    bool beetleLost = true;
    float fadeTime = 1f;
    SpriteRenderer myRend;

    void Awake()
    {
        theSkullptor = SkullptorScript.theSkullptor;

        defaultColors = new Color[3];
        defaultColors[0] = new Color(0f, 250f/255f, 228f/255f, 1f);
        defaultColors[1] = new Color(0f, 201f/255f, 184f/255f, 1f);
        defaultColors[2] = new Color(0f, 154f/255f, 140f/255f, 1f);
        // Separate arrays from defaultColors, so fades overwrite currentColors and targColors
        // without touching the defaults.
        currentColors = new Color[]{ defaultColors[0], defaultColors[1], defaultColors[2]};
        targColors = new Color[]{ defaultColors[0], defaultColors[1], defaultColors[2]};
        myRend = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        InvokeRepeating("UpdateColor", 0.1f, 0.1f);
    }

    void UpdateColor()
    {
        if(myBeetle != null)
        {
            if(Vector2.Distance(transform.position, myBeetle.transform.position) >= 3)
            {
                LoseBeetle();
            }
        }
        else if(!beetleLost)
        {
            // A destroyed beetle compares equal to null in Unity, so this branch resets the
            // colours; beetleLost keeps it from repeating every tick.
            LoseBeetle();
        }
        myRend.material.SetColor("_RepleOne", currentColors[0]*brightness);
        myRend.material.SetColor("_RepleTwo", currentColors[1]*brightness);
        myRend.material.SetColor("_RepleThree", currentColors[2]*brightness);
    }

    IEnumerator FadeColors()
    {
        float timer = 0;
        Color[] startCols = currentColors;
        // Each frame moves every colour toward its target by timer/fadeTime, then sets the exact
        // targets once fadeTime seconds have passed.
        while(timer < fadeTime)
        {
            for (int i = 0; i < currentColors.Length; i++)
            {
                currentColors[i] = Vector4.Lerp(startCols[i], targColors[i], timer/fadeTime);
            }
            timer += Time.deltaTime;
            yield return null;
        }
        for (int i = 0; i < currentColors.Length; i++)
        {
            currentColors[i] = targColors[i];
        }
    }

    IEnumerator ColorPulser()
    {
        float theTimer = 0;
        while(theTimer < shiftTime)
        {
            // Brightness changes by pulseAmount per frame for shiftTime seconds, then the sign
            // flips and the coroutine restarts itself by name, so StopCoroutine("ColorPulser") can
            // still stop it.
            brightness += pulseAmount;
            theTimer += Time.deltaTime;
            yield return null;
        }
        pulseAmount = -pulseAmount;
        StartCoroutine("ColorPulser");
    }

    public void GainBeetle(SteadyBeetCon gainedBeetle)
    {
        myBeetle = gainedBeetle;
        StopCoroutine("FadeColors");
        // Targets come from entries 1 to 3 of the player's energy colour list.
        targColors[0] = theSkullptor.nrgColorList[myBeetle.playerColor][1];
        targColors[1] = theSkullptor.nrgColorList[myBeetle.playerColor][2];
        targColors[2] = theSkullptor.nrgColorList[myBeetle.playerColor][3];
        StartCoroutine("FadeColors");
        StartCoroutine("ColorPulser");
        beetleLost = false;
    }
    void LoseBeetle()
    {
        myBeetle = null;
        StopCoroutine("ColorPulser");
        brightness = 1;
        // Made positive again so the next pulse starts by brightening from 1.
        pulseAmount = Mathf.Abs(pulseAmount);
        StopCoroutine("FadeColors");
        targColors[0] = defaultColors[0];
        targColors[1] = defaultColors[1];
        targColors[2] = defaultColors[2];
        StartCoroutine("FadeColors");
        beetleLost = true;
    }
}
