using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowStarterScript : MonoBehaviour
{
    private void Awake()
    {
        StartCoroutine(WaitForLevelScript());
    }

    /// <summary>
    /// The level manager may not exist yet on Awake, so this polls once per frame. It waits forever
    /// if it is never set.
    /// </summary>
    IEnumerator WaitForLevelScript()
    {
        //Wait until the level script exists
        while (SkullptorScript.theSkullptor.levelManager == null)
            yield return null;
        
        //Tell the level script to place the shadows
        SkullptorScript.theSkullptor.levelManager.PlaceMawShadow();
    }
}
