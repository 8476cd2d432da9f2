/*
 * Walks and flies the SteadyBeetCon on this object around a box set at spawn. The loop goes: walk
 * right, walk left, take off and fly right then left while climbing to topBound, land, and repeat.
 * Each phase is a coroutine that starts the next one when it ends. Update copies the private
 * inputs into the controller every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovementSenseiScript : MonoBehaviour
{
    private float bodyHorzInput, bodyVertInput;
    /// <summary>
    /// These bounds are fixed in Awake from the spawn position: 3 units either side and 2 units up.
    /// For example, spawning at x = 10 gives leftBound 7 and rightBound 13.
    /// </summary>
    private float rightBound, leftBound, topBound;
    private SteadyBeetCon beetScript;

    private void Awake()
    {
        rightBound   = this.transform.position.x + 3;
        leftBound    = this.transform.position.x - 3;
        topBound     = this.transform.position.y + 2;
        beetScript   = GetComponent<SteadyBeetCon>();
        StartCoroutine(FirstPause());
    }

    /// <summary>
    /// This runs every frame, so whichever value a coroutine set last stays applied to the
    /// controller.
    /// </summary>
    private void Update()
    {
        beetScript.bodyHorzInput = bodyHorzInput;
        beetScript.bodyVertInput = bodyVertInput;
    }

    private IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(3f);
        StartCoroutine(WalkRight());
    }

    private IEnumerator WalkRight()
    {
        while (this.transform.position.x < rightBound)
        {
            bodyHorzInput = 0.5f;
            yield return null;
        }
        bodyHorzInput = 0; // cut all input to allow any momentum to dissipate
        yield return new WaitForSeconds(1f);

        StartCoroutine(WalkLeft());
    }

    private IEnumerator WalkLeft()
    {
        while (this.transform.position.x > leftBound)
        {
            bodyHorzInput = -0.5f;
            yield return null;
        }
        bodyHorzInput = 0;
        yield return new WaitForSeconds(1f);

        // FlyDemo(true) flies right and then starts FlyDemo(false); that leftward leg then hands
        // over to Land.
        StartCoroutine(FlyDemo(true));
    }

    private IEnumerator FlyDemo(bool 	right)
    {
        // The takeoff runs only when feetOnGround is true. The body stops, waits half a second,
        // calls WingTrigger and climbs at half input.
        if (beetScript.feetOnGround)
        {
            bodyHorzInput = 0; bodyVertInput = 0;
            yield return new WaitForSeconds(.5f);

            beetScript.WingTrigger();
            yield return new WaitForSeconds(.1f);
            bodyVertInput = 0.5f;
        }
        // There is no timeout: the flight legs wait here until the feet leave the ground.
        while (beetScript.feetOnGround)
        {
            yield return null;
        }
        // While flying right
        if (right)  
        {
            // Climbs at 0.5 while below topBound and levels off at 0 above it, moving horizontally
            // until the bound is reached.
            while (this.transform.position.x < rightBound)
            {
                bodyHorzInput = 0.5f;
                if (this.transform.position.y < topBound)
                {
                    bodyVertInput = 0.5f;
                }
                else
                {
                    bodyVertInput = 0f;
                }
                yield return null;
            }
        }
        // While flying left
        else
        {
            while (this.transform.position.x > leftBound)
            {
                bodyHorzInput = -0.5f;
                if (this.transform.position.y < topBound)
                {
                    bodyVertInput = 0.5f;
                }
                else
                {
                    bodyVertInput = 0f;
                }
                yield return null;
            }
        }


        // Only horizontal input is cleared. Vertical input keeps its last value, 0 or 0.5, through
        // the one-second pause.
        bodyHorzInput = 0;
        yield return new WaitForSeconds(1f);

        if (right)
        {
            StartCoroutine(FlyDemo(false));
        }
        else
        {
            // The leftward leg ends the flight; Land pushes down at full input.
            StartCoroutine(Land());
        }
    }

    private IEnumerator Land()
    {
        bodyHorzInput = 0; bodyVertInput = -1;

        while (!beetScript.feetOnGround) // wait until there's ground underfoot
        {
            yield return null;
        }
        bodyHorzInput = 0; bodyVertInput = 0;


        yield return new WaitForSeconds(1f);

        StartCoroutine(WalkRight());
    }
}
