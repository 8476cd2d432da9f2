/*
 * Plays a legacy Animation state by hand, advancing it with the deltaTime kept by the base class.
 * Play resets, enables and fully weights the named state and stores an optional handler. Update
 * moves the state's normalizedTime forward until its length is reached. A looping state then plays
 * again from the start, and its handler is dropped. Any other state calls the handler once and
 * stops.
 */
using System;
using UnityEngine;

public class TimeScaleIndependentAnimation : TimeScaleIndependentUpdate {

    public bool playOnStart;

    public string playOnStartStateName;

    AnimationState currentState;

    Action currentCompletionHandler;

    float elapsedTime;

    bool playing;

    void Start () {
        if (playOnStart) {
            Play(playOnStartStateName);
        }
    }

    protected override void Update () {
        base.Update();

        if (playing) {

            elapsedTime += deltaTime;

            currentState.normalizedTime = elapsedTime / currentState.length;

            if (elapsedTime >= currentState.length) {

                playing = false;

                if (currentState.wrapMode == WrapMode.Loop) {
                    Play(currentState.name);
                }
                else if (currentCompletionHandler != null) {
                    currentCompletionHandler();
                }
            }
        }
    }

    public void Play (string stateName, Action completionHandler = null) {

        elapsedTime = 0;

        currentState = GetComponent<Animation>()[stateName];
        currentState.normalizedTime = 0;

        currentState.enabled = true;
        currentState.weight = 1;

        currentCompletionHandler = completionHandler;

        playing = true;
    }
}
