/*
 * Fires once, when an object with a SteadyBeetCon at its root enters. It destroys every object in
 * disableThese, then asks the scene's MovingCameraScript to move to camNewPosition over
 * camTravelTime.
 */
using System;
using Rewired;
using UnityEngine;

public class CameraCheckpointScript : MonoBehaviour
{
    private void Start()
    {
        // Replaces any camera assigned in the Inspector with the one held by SkullptorScript.
        this.theCam = SkullptorScript.theSkullptor.theCamera;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.root.GetComponent<SteadyBeetCon>() != null && !this.triggered)
        {
            if (this.disableThese.Length != 0)
            {
                for (int i = 0; i < this.disableThese.Length; i++)
                {
                    UnityEngine.Object.Destroy(this.disableThese[i]);
                }
            }
            // Set before the camera call, so later entries by any beetle do nothing.
            this.triggered = true;
            this.theCam.CameraManager(this.camNewPosition, this.camTravelTime);
        }
    }

    public MovingCameraScript theCam;

    public Vector3 camNewPosition;

    public float camTravelTime;

    private bool triggered;

    public GameObject[] disableThese;
}
