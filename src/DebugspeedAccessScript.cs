/*
 * Provides keyboard shortcuts for moving between levels and for opening the debug-speed scene.
 * Update handles single key presses every frame. The KeyInput coroutine, started in Start, waits
 * for a fixed ten-key sequence and then loads the debug-speed scene. Both paths reach the scene
 * switch through a SkullptorScript on the same GameObject, so this component must sit next to one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class DebugspeedAccessScript : MonoBehaviour
{
    void Start()
    {
        // The coroutine restarts itself at the end, so starting it once keeps the sequence active
        // for the life of this object.
        StartCoroutine(KeyInput());
    }
    void Update()
    {
        // Outside arena and adventure matches, the ] key advances to the next multiplayer level.
        // MPSetNextLevel runs before nextMPScene is read.
        if(SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_ARENA && SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_ADVENTURE)
        {
            if(Input.GetKeyDown(KeyCode.RightBracket))
            {
                GetComponent<SkullptorScript>().MPSetNextLevel();
                GetComponent<SkullptorScript>().NewScene(GetComponent<SkullptorScript>().nextMPScene);
            }
        }
        else if(SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_FRENZY)
        {
            if(Input.GetKeyDown(KeyCode.RightBracket))
            {
                // In an arena or adventure match that is not frenzy, ] calls MultiWinner instead.
                SkullptorScript.theSkullptor.MultiWinner();
            }
        }
        // PageUp skips the sequence and loads the debug-speed scene at once, in any match type.
        if(Input.GetKeyDown(KeyCode.PageUp))
        {
            GetComponent<SkullptorScript>().NewScene(SkullptorScript.SCENE_DEBUGSPEED);
        }
    }
    IEnumerator KeyInput()
    {
        // Each loop waits for one key of the sequence. Other keys are ignored and do not reset
        // progress.
        while(!Input.GetKeyDown(KeyCode.D))
        {
            yield return null;
        }
        // The wait carries the coroutine past this frame, because GetKeyDown stays true for the
        // whole frame. Without it, the two E presses in a row would both be satisfied by a single
        // press.
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.E))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.B))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.U))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.G))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.S))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.P))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.E))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.E))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        while(!Input.GetKeyDown(KeyCode.D))
        {
            yield return null;
        }
        // The last key needs no wait because the scene switch follows immediately.
        GetComponent<SkullptorScript>().NewScene(SkullptorScript.SCENE_DEBUGSPEED);
        StartCoroutine(KeyInput());
    }
}
