/*
 * When its object is destroyed, moves the scene camera to newCameraPosition over cameraMoveTime.
 */
using UnityEngine;

public class KillMeCameraMover : MonoBehaviour
{
    private void OnDestroy()
    {
        Debug.Log("Deadth-based camera move.");
        SkullptorScript.theSkullptor.theCamera.CameraManager(this.newCameraPosition, this.cameraMoveTime);
    }

    public Vector3 newCameraPosition;

    public float cameraMoveTime;
}
