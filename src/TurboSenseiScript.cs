/*
 * Runs a beetle through walk and flight demonstrations around its spawn point. Each demo takes off
 * with WingTrigger and travels senseiRange (3.5) units from startX in the facing direction. It
 * then turns with AboutFace and heads back until it is within adjustRange (0.25) of startX. The
 * walk demo first presses down until isFlying clears, so the beetle lands before walking. The
 * coroutines set private input fields, and Update pushes them into SteadyBeetCon every frame.
 */
using UnityEngine;
using System.Collections;

public class TurboSenseiScript : MonoBehaviour {

    float bodyHorzInput, bodyVertInput;

    bool heldWing;

    float senseiRange = 3.5f;
    float adjustRange = 0.25f;
    float startX;
    /// <summary>
    /// Fixed at spawn; the flight demo climbs to 3 units above this value.
    /// </summary>
    float startY;

    SteadyBeetCon beetScript;

    void Awake()
    {
        beetScript = GetComponent<SteadyBeetCon>();
        startX = transform.position.x;
        startY = transform.position.y;
        StartCoroutine(FirstPause());
    }

    void Update()
    {
        beetScript.bodyHorzInput = bodyHorzInput;
        beetScript.bodyVertInput = bodyVertInput;
        beetScript.wingHeld = heldWing;
    }

    IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(2.0f);

        StartCoroutine(WalkDemo());
    }

    IEnumerator WalkDemo()
    {
        bodyHorzInput = 0;
        bodyVertInput = 0;
        yield return new WaitForSeconds(0.2f);
        // WingTrigger comes before the wing is held, and the downward press starts 0.2 s later.
        beetScript.WingTrigger();
        heldWing = true;
        yield return new WaitForSeconds(0.2f);
        bodyVertInput = -1;
        // Waits as long as the beetle is flying, however long that takes; there is no timeout.
        while (beetScript.isFlying)
        {
            yield return null;
        }
        bodyVertInput = 0;
        yield return new WaitForSeconds(0.1f);
        // Uses theOrienter as the horizontal input, so the beetle moves the way it faces.
        bodyHorzInput = beetScript.theOrienter;
        // Distance is measured from startX on either side, so the same test works in both
        // directions.
        while (Mathf.Abs(transform.position.x - startX) < senseiRange)
        {
            yield return null;
        }
        bodyHorzInput = 0;
        yield return new WaitForSeconds(0.1f);
        beetScript.AboutFace();
        yield return new WaitForSeconds(0.2f);
        heldWing = false;
        yield return new WaitForSeconds(0.1f);
        bodyHorzInput = beetScript.theOrienter;

        // Returns until within 0.25 of startX, which prevents drift from building up across demos.
        while (Mathf.Abs(transform.position.x - startX) > adjustRange)
        {
            yield return null;
        }

        bodyHorzInput = 0;

        // The next demo depends on which way the beetle faces after its turn. If a walk ends
        // facing right (theOrienter > 0), flying comes next; otherwise the walk repeats from the
        // other side. FlyDemo applies the opposite rule.
        if (beetScript.theOrienter > 0)
        {
            StartCoroutine(FlyDemo());
        } else
        {
            StartCoroutine(WalkDemo());
        }
    }

    IEnumerator FlyDemo()
    {
        bodyHorzInput = 0;
        bodyVertInput = 0;
        yield return new WaitForSeconds(0.2f);
        beetScript.WingTrigger();
        heldWing = true;
        yield return new WaitForSeconds(0.2f);
        bodyVertInput = 1;
        // Climbs to 3 units above startY before moving sideways.
        while (transform.position.y < startY + 3)
        {
            yield return null;
        }
        bodyVertInput = 0;
        yield return new WaitForSeconds(0.1f);
        bodyHorzInput = beetScript.theOrienter;
        while (Mathf.Abs(transform.position.x - startX) < senseiRange)
        {
            yield return null;
        }
        bodyHorzInput = 0;
        // If the beetle sank during the horizontal leg, it climbs back to startY + 3 before
        // turning.
        while (transform.position.y < startY + 3)
        {
            bodyVertInput = 1;
            yield return null;
        }
        bodyVertInput = 0;
        yield return new WaitForSeconds(0.1f);
        beetScript.AboutFace();
        yield return new WaitForSeconds(0.2f);
        heldWing = false;
        yield return new WaitForSeconds(0.1f);
        bodyHorzInput = beetScript.theOrienter;

        while (Mathf.Abs(transform.position.x - startX) > adjustRange)
        {
            yield return null;
        }

        bodyHorzInput = 0;

        yield return new WaitForSeconds(0.1f);

        // Climbs again after the return leg, because the wing was released before that leg.
        while (transform.position.y < startY + 3)
        {
            bodyVertInput = 1;
            yield return null;
        }

        bodyVertInput = 0;

        yield return new WaitForSeconds(0.1f);

        if (beetScript.theOrienter > 0)
        {
            StartCoroutine(WalkDemo());
        }
        else
        {
            StartCoroutine(FlyDemo());
        }
    }
}
