/*
 * Scripts a beetle through an endless demo loop. It makes four wing dashes (up, right, down, left)
 * and then walks back toward its spawn x. Each step is a coroutine that starts the next one, so
 * one step runs at a time. The coroutines only write the three private input fields, and Update
 * copies them into SteadyBeetCon every frame, so a value set here stays applied until it is
 * changed. Before each dash, a thin box in the dash direction is tested against solid layers; if
 * anything is there, the dash is skipped but the step still moves on.
 */
using UnityEngine;
using System.Collections;

public class RushSenseiScript : MonoBehaviour
{
    SteadyBeetCon beetScript;

    float bodyHorzInput, bodyVertInput;

    bool heldWing;

    /// <summary>
    /// Far end of each dash probe; the near end is fixed at 0.8 units from the centre.
    /// </summary>
    float checkRange = 2f;
    float startX;

    int collisionLayermask;

    void Awake()
    {
        beetScript = GetComponent<SteadyBeetCon>();
        startX = transform.position.x;
        // Bit mask of the bug, misc terrain, ground, hazard and wall layers, built by OR-ing one
        // bit per layer index.
        collisionLayermask = (1 << SkullptorScript.LAYER_BUG) | (1 << SkullptorScript.LAYER_MISC_TERRAIN) | (1 << SkullptorScript.LAYER_GROUND) | (1 << SkullptorScript.LAYER_HAZARD) | (1 << SkullptorScript.LAYER_WALL);
        StartCoroutine(FirstPause());
    }

    void Update()
    {
        // Runs every frame, so the coroutines never call SteadyBeetCon's input setters directly.
        beetScript.bodyHorzInput = bodyHorzInput;
        beetScript.bodyVertInput = bodyVertInput;
        beetScript.wingHeld = heldWing;
    }

    IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(RocketUp());
    }

    IEnumerator RocketUp()
    {
        // The probe box is 0.5 units wide and spans from 0.8 to checkRange (2) units above the
        // centre. When nothing overlaps, the returned collider converts to false and the dash goes
        // ahead.
        if (Physics2D.OverlapArea((Vector2)transform.position + new Vector2(-0.25f, 0.8f), (Vector2)transform.position + new Vector2(0.25f, checkRange), collisionLayermask) == false)
        {
            bodyHorzInput = 0;
            // The direction is set 0.1 s before WingTrigger, the wing is held for 0.2 s, and then
            // both are cleared.
            bodyVertInput = 1f;
            yield return new WaitForSeconds(0.1f);
            heldWing = true;
            beetScript.WingTrigger();
            yield return new WaitForSeconds(0.2f);
            bodyVertInput = 0;
            heldWing = false;
        }
        // This 1 s pause runs whether or not the dash happened.
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(RushRight());
    }


    IEnumerator RushRight()
    {
        // Same probe as RocketUp, turned to the right: 0.5 units tall and 0.8 to 2 units ahead.
        if (Physics2D.OverlapArea((Vector2)transform.position + new Vector2(0.8f, 0.25f), (Vector2)transform.position + new Vector2(checkRange, -0.25f), collisionLayermask) == false)
        {
            bodyHorzInput = 1f;
            bodyVertInput = 0;
            yield return new WaitForSeconds(0.1f);
            heldWing = true;
            beetScript.WingTrigger();
            yield return new WaitForSeconds(0.2f);
            bodyHorzInput = 0;
            heldWing = false;
        }
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(DiveDown());
    }

    IEnumerator DiveDown()
    {
        if (Physics2D.OverlapArea((Vector2)transform.position + new Vector2(-0.25f, -0.8f), (Vector2)transform.position + new Vector2(0.25f, -checkRange), collisionLayermask) == false)
        {
            bodyHorzInput = 0;
            bodyVertInput = -1f;
            yield return new WaitForSeconds(0.1f);
            heldWing = true;
            beetScript.WingTrigger();
            yield return new WaitForSeconds(0.2f);
            bodyVertInput = 0;
            heldWing = false;
        }
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(RushLeft());
    }

    IEnumerator RushLeft()
    {
        if (Physics2D.OverlapArea((Vector2)transform.position + new Vector2(-0.8f, 0.25f), (Vector2)transform.position + new Vector2(-checkRange, -0.25f), collisionLayermask) == false)
        {
            bodyHorzInput = -1f;
            bodyVertInput = 0;
            yield return new WaitForSeconds(0.1f);
            heldWing = true;
            beetScript.WingTrigger();
            yield return new WaitForSeconds(0.2f);
            bodyHorzInput = 0;
            heldWing = false;
        }
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(ResetPosition());
    }

    IEnumerator ResetPosition()
    {
        float timer = 0;
        // Walks left at half input until x is back at or left of startX, giving up after 1 s. A
        // beetle that ended left of its start does not move at all.
        while (transform.position.x > startX && timer < 1f)
        {
            bodyHorzInput = -0.5f;
            timer += Time.deltaTime;
            yield return null;
        }
        bodyHorzInput = 0;
        // Closes the cycle, so the four dashes repeat for as long as the object lives.
        StartCoroutine(RocketUp());
    }
}
