/*
 * Waits a given number of seconds in unscaled real time, so the wait keeps counting while
 * Time.timeScale is zero or slowed; it must be run as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SkullUtil {
    # region Coroutines
    public static IEnumerator WaitForRealSeconds(float time) {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time) {
            yield return null;
        }
    }
    #endregion
}
