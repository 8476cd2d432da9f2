/*
 * Activates specialEventHandler once, when an object with a SteadyBeetCon at its root first
 * enters. If requireStillCamera is set and the scene camera is moving, WaitForCamera checks every
 * frame and activates the handler only after the camera stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialEventTriggerScript : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.root.GetComponent<SteadyBeetCon>() != null && !this.eventTriggered)
        {
            // Set before any waiting, so re-entry during the wait cannot start a second coroutine.
            this.eventTriggered = true;
            if (SkullptorScript.theSkullptor.theCamera.cameraMoving && this.requireStillCamera)
            {
                base.StartCoroutine(this.WaitForCamera());
            }
            else
            {
                this.specialEventHandler.SetActive(true);
            }
        }
    }

    private IEnumerator WaitForCamera()
    {
        while (SkullptorScript.theSkullptor.theCamera.cameraMoving)
        {
            yield return null;
        }
        this.specialEventHandler.SetActive(true);
        yield break;
    }

    public GameObject specialEventHandler;

    public bool requireStillCamera;

    private bool eventTriggered;
}
