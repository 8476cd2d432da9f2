/*
 * Runs the camera and the match clock. A move coroutine glides an unshaken steady position toward
 * a target. Update places the camera at that position plus any shake offset, drags the background
 * layers for parallax while a move runs, and recomputes the visible bounds. Awake registers the
 * camera with the singleton and starts RunTimer. RunTimer waits until the timer object exists, the
 * clock is active and the level has started, then counts, and calls EndTime when a countdown
 * reaches zero. UpdateClock draws the value on three digit animators every frame.
 */
using UnityEngine;
using System;
using System.Collections;

public class MovingCameraScript : MonoBehaviour {

    Camera thisCamera;
    public Transform[] backgrounds;
    public float paralaxScale, paralaxReductionFactor, paralaxSmoothing;

    /// <summary>
    /// steadyPosition is written only by the move coroutine. shakePosition adds the shake offset to
    /// it, and lastPosition holds the previous frame's camera position for the parallax deltas.
    /// </summary>
    Vector3 lastPosition,shakePosition,steadyPosition;

    public int numberOfPlayers = 2;

    public float positionShiftTime = 3f, checkTime = 0.1f;

    public float limitLeft = -100f, limitRight = 100f, limitUp = 100f, limitDown = 100f;
    public float fixedY;

    public GameObject gameTimer;
    public Animator[] digits;

    public bool cameraMoving;

    public bool cameraShaking;
    public float shakeIntensity;
    public float shakeModX,shakeModY;

    public const int BG_LAYER_1 = 0;
    public const int CLOUD_LAYER_1 = 1;
    public const int BG_LAYER_2 = 2;
    public const int CLOUD_LAYER_2 = 3;
    public const int BG_LAYER_3 = 4;
    public const int CLOUD_LAYER_3 = 5;
    public const int BG_LAYER_4 = 6;
    public const int CLOUD_LAYER_4 = 7;
    public const int SKY_LAYER = 8;
    
    Vector3 targetPosition;

    public bool clockActive;
    bool alertFlashing;
    float alertShiftTime = 0.25f;

    public DynamicTextScript clockText;

    public float timeValue;

    // Use this for initialization
    void Awake() {
        UpdateClock();
        lastPosition = transform.position;
        steadyPosition = transform.position;

        SkullptorScript.theSkullptor.theCamera = GetComponent<Camera>().GetComponent<MovingCameraScript>();
        SkullptorScript.theSkullptor.UpdateCameraSize();

        StartCoroutine(RunTimer());
    }

    public void ActivateClock() {
        clockActive = true;
        gameTimer.GetComponent<SpriteRenderer>().enabled = true;

        for (int a = 0; a < 3; a++) {
            digits[a].GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    public void DeactivateClock() {
        clockActive = false;
        gameTimer.GetComponent<SpriteRenderer>().enabled = false;

        for (int a = 0; a < 3; a++) {
            digits[a].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    void UpdateClock () {

        if (gameTimer != null && gameTimer.activeInHierarchy) {

            // The red flash starts only under ten seconds and only in the three match types
            // listed. alertFlashing stops a second flash from starting.
            if (timeValue < 10 && timeValue > 0) {

                if (SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_KILLCOUNT || SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_SURVIVAL) {
                    if (!alertFlashing) {
                        alertFlashing = true;
                        StartCoroutine(TimeAlert());
                    }
                }
            }

            // The value is rounded up and padded to three digits, so 7.2 shows as "008". Anything
            // that formats to more than three characters is shown as "999".
            string holdString = String.Format("{0:000}", Mathf.CeilToInt(timeValue));

            if (holdString.Length > 3) {
                holdString = "999";
            }

            for (int a = 0; a < 3; a++) {
                // Each character becomes its digit value, offset by the singleton's charZeroValue,
                // and is passed to the digit's animator as "Value".
                int holdValue = (int)Char.GetNumericValue(holdString[a]) - SkullptorScript.theSkullptor.charZeroValue;
                digits[a].SetInteger("Value", holdValue);
            }
        }
    }

    /// <summary>
    /// Ramps the digits from white to red over alertShiftTime (0.25 s), then starts a fresh copy at
    /// timer 0. The colour snaps back to white and ramps again, so the digits flash repeatedly.
    /// </summary>
    IEnumerator TimeAlert () {

        float timer = 0;

        while (timer < alertShiftTime) {
            for (int a = 0; a < 3; a++) {
                digits[a].GetComponent<SpriteRenderer>().color = Vector4.Lerp(Color.white, Color.red, timer / alertShiftTime);
            }

            timer += Time.deltaTime;

            yield return null;
        }

        StartCoroutine(TimeAlert());
               
    }

    // Update is called once per frame
    void Update () {

        UpdateClock();

        // Shake is applied on top of steadyPosition and never written back to it, so the offsets
        // cannot build up over frames.
        if (cameraShaking) {
            shakePosition = new Vector3(steadyPosition.x + shakeModX, steadyPosition.y + shakeModY, steadyPosition.z);
            transform.position = shakePosition;
        }
        else {
            transform.position = steadyPosition;
        }

        if (cameraMoving) {

            // The deltas are last minus current, so the backgrounds shift against the camera's
            // movement. Layer a's shift is scaled by a*paralaxReductionFactor+1. With a factor of
            // 0.5, layer 2 moves twice as far as layer 0.
            float deltaX = (lastPosition.x - transform.position.x) * paralaxScale;
            float deltaY = (lastPosition.y - transform.position.y) * paralaxScale;

            for (int a = 0; a < backgrounds.Length; a++) {

                float targetX = backgrounds[a].position.x + deltaX * ((a * paralaxReductionFactor) + 1);
                float targetY = backgrounds[a].position.y + deltaY * ((a * paralaxReductionFactor) + 1);

                // Each frame the layer covers a fraction, paralaxSmoothing*deltaTime, of the way
                // to its target instead of jumping there.
                backgrounds[a].position = Vector3.Lerp(backgrounds[a].position, new Vector3(targetX, targetY, backgrounds[a].position.z), paralaxSmoothing * Time.deltaTime);
            }

        }

        lastPosition = transform.position;

        // The bounds span 28 units across, 11.5 units above and 10.5 units below the camera's
        // current position, shake included.
        limitLeft = transform.position.x - 14;
        limitRight = transform.position.x + 14;
        limitUp = transform.position.y + 23f / 2;
        limitDown = transform.position.y - 21f / 2;

    }

    /// <summary>
    /// Any running move is stopped before the new target is set. The coroutine is started by name
    /// so that StopCoroutine("MovePosition") can find it.
    /// </summary>
    public void CameraManager (Vector3 newTarget, float travelTime) {
        cameraMoving = false;
        StopCoroutine("MovePosition");
        targetPosition = newTarget;

        StartCoroutine("MovePosition", travelTime);
    }

    /// <summary>
    /// Starts from the camera's current position, which may include shake, and interpolates
    /// steadyPosition by elapsedTime/travelTime. With travelTime 2, one second in it is halfway.
    /// Lerp clamps the fraction, so the last frame lands on the target. A travelTime of zero skips
    /// the loop.
    /// </summary>
    IEnumerator MovePosition (float travelTime) {

        cameraMoving = true;

        float elapsedTime = 0;
        Vector3 startPoint = transform.position;

        while (elapsedTime < travelTime && cameraMoving) {
            elapsedTime += Time.deltaTime;

            steadyPosition = Vector3.Lerp(startPoint, targetPosition, elapsedTime / travelTime);
            yield return null;
        }

        cameraMoving = false;
    }

    public void DisplayTime (float timeShown) {
        gameTimer.SetActive(true);

        timeValue = timeShown;
    }

    public void ActivateTimer () {

        ActivateClock();

        if (!SkullptorScript.theSkullptor.timerRunning) {
            gameTimer.SetActive(true);
        }

        if (SkullptorScript.theSkullptor.timerMultiLevel) {
            // With multi-level timing, the singleton's totalTime is added on top of the current
            // clock value.
            timeValue += SkullptorScript.theSkullptor.totalTime;
        }

    }

    /// <summary>
    /// Counts up by default, or down from timeLimit when countUp is off. The three waits run in
    /// order, so counting starts only once all three hold.
    /// </summary>
    IEnumerator RunTimer () {

        float timeChanger = 1;

        if (!SkullptorScript.theSkullptor.countUp) {
            timeChanger = -1;
            timeValue = SkullptorScript.theSkullptor.timeLimit;
        }

        while (gameTimer == null) {
            yield return null;
        }

        while (!clockActive) {
            yield return null;
        }

        while (!SkullptorScript.theSkullptor.levelStarted) {
            yield return null;
        }

        // The loop stops once the value leaves the 0 to 999.99 range, the level ends or the clock
        // is turned off.
        while (timeValue < 1000 && timeValue >= 0 && !SkullptorScript.theSkullptor.levelEnded && clockActive) {
            timeValue += Time.deltaTime * timeChanger;
            yield return null;
        }
        
        // A countdown exits just below zero, for example 0.01 minus a 0.02 s frame gives -0.01,
        // which ends the level. Counting up to 1000, or stopping the clock, does not.
        if (timeValue <= 0 && !SkullptorScript.theSkullptor.levelEnded) {
            SkullptorScript.theSkullptor.levelManager.EndTime();
        }
    }

}
