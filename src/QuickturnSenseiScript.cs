/*
 * Makes the SteadyBeetCon on this object take off immediately, then repeat a pair of turn-in-place
 * moves. Each move checks the space ahead, pushes forward briefly, triggers the wing with it held
 * and turns around. Then it drifts back toward its spawn point. Update forwards the private inputs
 * every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuickturnSenseiScript : MonoBehaviour
{
    private float bodyHorzInput, bodyVertInput;
    private bool heldWing;
    private float startX, startY;
    /// <summary>
    /// Reach of the clearance box ahead of the body, in units from its centre.
    /// </summary>
    private float checkRange = 2;

    private SteadyBeetCon beetScript;
    private int collisionLayermask;

    private void Awake()
    {
        beetScript = GetComponent<SteadyBeetCon>();
        startX = transform.position.x;
        startY = transform.position.y;
        // Bit mask combining five layers, so the clearance check treats bugs, terrain, ground,
        // hazards and walls alike.
        collisionLayermask = (1 << SkullptorScript.LAYER_BUG) | (1 << SkullptorScript.LAYER_MISC_TERRAIN) | (1 << SkullptorScript.LAYER_GROUND) | (1 << SkullptorScript.LAYER_HAZARD) | (1 << SkullptorScript.LAYER_WALL);

        StartCoroutine(FirstPause());
    }

    private void Update()
    {
        beetScript.bodyHorzInput = bodyHorzInput;
        beetScript.bodyVertInput = bodyVertInput;
        beetScript.wingHeld = heldWing;
    }

    private IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(0.1f);
        beetScript.WingTrigger(); // start flying first-thing from naked take off
        heldWing = false;
        yield return new WaitForSeconds(2f);
        StartCoroutine(RightToLeft());
    }

    

    private IEnumerator RightToLeft()
    {
        // The box runs from 0.8 to 2 units right and 0.25 above to 0.25 below the centre, a 1.2 by
        // 0.5 area. If anything is in it, the turn is skipped but the one-second pause still
        // happens.
        if (!Physics2D.OverlapArea((Vector2)transform.position + new Vector2(0.8f, .25f), (Vector2)transform.position + new Vector2(checkRange, -0.25f), collisionLayermask))
        {
            bodyHorzInput = 1;
            bodyVertInput = 0;
            yield return new WaitForSeconds(0.1f);

            // The wing is held when WingTrigger fires and released 0.3 seconds later, after
            // AboutFace.
            heldWing = true;
            beetScript.WingTrigger();
            bodyHorzInput = 0;
            yield return new WaitForSeconds(0.1f);

            beetScript.AboutFace();
            yield return new WaitForSeconds(.2f);
            heldWing = false;
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(LeftToRight());
    }

    private IEnumerator LeftToRight()
    {
        // This is the mirrored check, looking left from -0.8 to -2 units.
        if (!Physics2D.OverlapArea((Vector2)transform.position + new Vector2(-0.8f, .25f), (Vector2)transform.position + new Vector2(-checkRange, -0.25f), collisionLayermask))
        {
            bodyHorzInput = -1;
            bodyVertInput = 0;
            yield return new WaitForSeconds(0.1f);

            heldWing = true;
            beetScript.WingTrigger();
            bodyHorzInput = 0;
            yield return new WaitForSeconds(0.1f);

            beetScript.AboutFace();
            yield return new WaitForSeconds(.2f);
            heldWing = false;
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(ResetPosition());
    }

    private IEnumerator ResetPosition()
    {
        float timer = 0;
        
        // The leftward drift stops at startX or after one second of accumulated frame time,
        // whichever comes first.
        while (transform.position.x > startX && timer < 1f)
        {
            bodyHorzInput = -.5f;
            timer += Time.deltaTime;
            yield return null;
        }
        bodyHorzInput = 0;

        // Climbs until back at startY. Vertical input stays at 0.5 afterwards, and RightToLeft
        // resets it to 0 only inside its clear-path branch.
        while (transform.position.y < startY)
        {
            bodyVertInput = .5f;
            timer += Time.deltaTime;
            yield return null;
        }

        StartCoroutine(RightToLeft());
    }
}
