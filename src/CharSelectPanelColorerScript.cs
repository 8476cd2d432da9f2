/*
 * Sets a panel's look through its material's _Color, _FlashColor and _FlashAmount shader
 * properties. Start fixes the flash color and shows the unselected color. The public Set methods
 * switch between taken, locked, unselected, selected and chosen looks. Chosen also starts
 * ColorPulse, a repeating flash ramp, while selected stops the ramp and clears the flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharSelectPanelColorerScript : MonoBehaviour
{
	public bool pausePulse;
	SpriteRenderer myRenderer;

    public Color unselColor;
    public Color selectedColor;
    public Color pulseColor;

    bool chosenSet;
    float pulseLow;
    float pulseHigh = 0.75f;

	void Start ()
	{
		myRenderer = GetComponent<SpriteRenderer>();
        // Reading .material gives this renderer its own material instance, so these changes stay
        // on this panel.
        myRenderer.material.SetColor("_FlashColor", pulseColor);

        SetUnselected();
	}

    public void SetTaken()
    {
        myRenderer.material.SetColor("_Color", new Color(20f / 255f, 20f / 255f, 20f / 255f, 255f / 255f));
    }

    public void SetLocked()
    {
        myRenderer.material.SetColor("_Color", new Color(50f/255f, 50f/255f, 50f/255f, 255f/255f));
    }

    public void SetUnselected()
    {
        myRenderer.material.SetColor("_Color", unselColor);
    }

    public void SetSelected()
    {
        StopPulse();
        myRenderer.material.SetColor("_Color", selectedColor);
    }

    public void SetChosen()
    {
        // chosenSet stops repeat calls from starting a second pulse; StopPulse clears it so a
        // later SetChosen can start one again.
        if (!chosenSet)
        {
            chosenSet = true;
            myRenderer.material.SetColor("_Color", selectedColor);
            StartPulse();
        }
    }

    void StartPulse()
    {
        // Started by name so that StopPulse can stop it by the same name.
        StartCoroutine("ColorPulse");
    }

    void StopPulse()
    {
        chosenSet = false;
        StopCoroutine("ColorPulse");
        myRenderer.material.SetFloat("_FlashAmount", 0f);
    }

    IEnumerator ColorPulse()
    {
        float theTimer = 0;
        float shiftTime = 0.75f;

        // The flash rises from pulseLow (0 unless changed) to 0.75 over 0.75 s, falls back over
        // 0.25 s, and then the coroutine restarts itself.
        while (theTimer < shiftTime)
        {
            float shifter = Mathf.Lerp(pulseLow, pulseHigh, theTimer / shiftTime);
            theTimer += Time.deltaTime;
            myRenderer.material.SetFloat("_FlashAmount", shifter);
            yield return null;
        }

        theTimer = 0;
        shiftTime = 0.25f;

        while (theTimer < shiftTime)
        {
            float shifter = Mathf.Lerp(pulseHigh, pulseLow, theTimer / shiftTime);
            theTimer += Time.deltaTime;
            myRenderer.material.SetFloat("_FlashAmount", shifter);
            yield return null;
        }

        StartCoroutine("ColorPulse");
    }
}
