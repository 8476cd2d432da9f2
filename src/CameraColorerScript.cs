/*
 * Waits one frame at a time until the shared SkullptorScript instance has a camera, then sets that
 * camera's background to camColor once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraColorerScript : MonoBehaviour
{
    public Color camColor;

	void Awake ()
    {
        StartCoroutine(ColorCam());
	}
	
	IEnumerator ColorCam()
    {
        while (SkullptorScript.theSkullptor.theCamera == null)
        {
            yield return null;
        }
        SkullptorScript.theSkullptor.theCamera.GetComponent<Camera>().backgroundColor = camColor;
    }
}
