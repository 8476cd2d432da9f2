/*
 * Runs an endless flight-and-attack demo for the SteadyBeetCon on the same object, steering it
 * through private input fields that Update copies into the controller every frame. After one
 * second, NormalCometDemo launches the body if it is grounded, brings it back to its spawn point
 * startPos and restores its starting facing. It then holds HornDown and HornUp past
 * lV2AttackThresh. TurboCometDemo makes the same return, then holds each horn, grabs the wing
 * while still holding and follows the climb or dive two units from startPos. Each demo ends with
 * AboutFace and picks the next demo from the sign of theOrienter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CometSenseiScript : MonoBehaviour
{
    /// <summary>
    /// These are steering values the coroutines set. Update forwards them, so the coroutines never
    /// write the controller's input fields directly.
    /// </summary>
    private float bodyHorzInput, bodyVertInput;
    /// <summary>
    /// A small upward vertical input of 0.1. It is applied whenever the body is not being raised to
    /// or lowered to the start height.
    /// </summary>
    private float idleVert = .1f;
    private bool heldWing;
    /// <summary>
    /// The spawn position, used as the mark both demos return to before each attack and as the base
    /// for Turbo's two-unit climb and dive.
    /// </summary>
    private Vector2 startPos;

    private SteadyBeetCon beetScript;

    private void Awake()
    {
        beetScript = GetComponent<SteadyBeetCon>();
        startPos = this.transform.position;

        StartCoroutine(FirstPause());
    }

    /// <summary>
    /// Because this runs every frame, a value set in a coroutine stays in force until the coroutine
    /// changes it.
    /// </summary>
    private void Update()
    {
        beetScript.bodyHorzInput = bodyHorzInput;
        beetScript.bodyVertInput = bodyVertInput;
        beetScript.wingHeld = heldWing;
    }

    private IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(NormalCometDemo());
    }

    private IEnumerator NormalCometDemo()
    {
        // Facing is captured before the repositioning loops so it can be compared once the body is
        // back on its mark.
        int startingFacing = beetScript.theOrienter;
        bodyHorzInput = 0; bodyVertInput = idleVert;
        // A grounded body is launched with WingTrigger and pushed up at full input until it
        // reaches startPos.y. An airborne body goes straight to the height check.
        if (!beetScript.isFlying)
        {
            bodyVertInput = 0;
            yield return new WaitForSeconds(.1f);
            beetScript.WingTrigger();
            yield return new WaitForSeconds(.1f);
            heldWing = false;
            while (this.transform.position.y < startPos.y)
            {
                bodyVertInput = 1;
                yield return null;
            }
        }
        // Descends at half input while above the mark. Together with the climb, this leaves y near
        // startPos.y from either side.
        while (this.transform.position.y > startPos.y)
        {
            bodyVertInput = -.5f;
            yield return null;
        }
        bodyVertInput = idleVert;
        // The two loops approach startPos.x from whichever side the body is on. If the leftward
        // loop overshoots, the rightward loop brings it back, and movement stops once x is at or
        // past the mark.
        while (this.transform.position.x > startPos.x)
        {
            bodyHorzInput = -1;
            yield return null;
        }
        while (this.transform.position.x < startPos.x)
        {
            bodyHorzInput = 1;
            yield return null;
        }
        bodyHorzInput = 0;
        yield return new WaitForSeconds(.05f); // a little extra beat to give a clear direction when changing orienter
        if (startingFacing != beetScript.theOrienter) // Just double-check that facing is really flipped for the rest
        {
            beetScript.AboutFace();
        }
        yield return new WaitForSeconds(.1f);
        beetScript.HornDownPress();
        // Each horn is held half a second past lV2AttackThresh; for example, a threshold of 1
        // gives a 1.5 second hold.
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + .5f);
        beetScript.ReleaseHornDown();
        yield return new WaitForSeconds(.5f);
        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + .5f);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(.25f);
        beetScript.AboutFace();
        yield return new WaitForSeconds(.5f); // a little extra beat to give a clear direction when changing orienter
        // theOrienter is read after AboutFace and the half-second beat, so the new facing chooses
        // the next demo. Positive goes to TurboCometDemo; zero or negative repeats
        // NormalCometDemo.
        if (beetScript.theOrienter > 0)
        {
            StartCoroutine(TurboCometDemo());
        }
        else{
            StartCoroutine(NormalCometDemo());
        }
        
    }

    private IEnumerator TurboCometDemo()
    {
        int startingFacing = beetScript.theOrienter;
        bodyHorzInput = 0; bodyVertInput = idleVert;
        if (!beetScript.isFlying) // If not flying, start at launch speed
        {
            bodyVertInput = 0;
            yield return new WaitForSeconds(.1f);
            beetScript.WingTrigger();
            yield return new WaitForSeconds(.1f);
            heldWing = false;
            while (this.transform.position.y < startPos.y)
            {
                bodyVertInput = 1;
                yield return null;
            }
        }
        while (this.transform.position.y > startPos.y) // put back in place if it goes too high
        {
            bodyVertInput = -.5f;
            yield return null;
        }
        bodyVertInput = idleVert;
        while (this.transform.position.x > startPos.x) // And get back to the mark
        {
            bodyHorzInput = -1;
            yield return null;
        }
        while (this.transform.position.x < startPos.x)
        {
            bodyHorzInput = 1;
            yield return null;
        }
        bodyHorzInput = 0;
        yield return new WaitForSeconds(.05f); // a little extra beat to give a clear direction when changing orienter
        if (startingFacing != beetScript.theOrienter) // Just double-check that facing is really flipped for the rest of the turbo
        {
            beetScript.AboutFace();
        }
        yield return new WaitForSeconds(.1f);
        // Real flight attack starts here
        beetScript.HornDownPress();
        // The wing is grabbed while HornDown is still held. The press lasts lV2AttackThresh plus
        // 0.4, heldWing turns on, and the horn is released 0.25 seconds later.
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + .4f);
        heldWing = true;
        yield return new WaitForSeconds(.25f);
        beetScript.ReleaseHornDown();
        // There is no timeout here. The demo waits with the wing held until y reaches startPos.y +
        // 2.
        while (this.transform.position.y < startPos.y + 2)
        {
            yield return null;
        }
        heldWing = false;


        yield return new WaitForSeconds(.5f);
        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + .4f);
        heldWing = true;
        yield return new WaitForSeconds(.25f);
        beetScript.ReleaseHornUp();
        // This mirrors the climb: it waits until y is at or below startPos.y - 2 before letting go
        // of the wing.
        while (this.transform.position.y > startPos.y - 2)
        {
            yield return null;
        }
        heldWing = false;


        yield return new WaitForSeconds(.25f);
        beetScript.AboutFace();
        yield return new WaitForSeconds(.5f); // a little extra beat to give a clear direction when changing orienter
        // This branch is the reverse of NormalCometDemo's: positive facing returns to
        // NormalCometDemo, otherwise TurboCometDemo runs again.
        if (beetScript.theOrienter > 0)
        {
            StartCoroutine(NormalCometDemo());
        }
        else{
            StartCoroutine(TurboCometDemo());
        }

    }
}
