/*
 * Moves a UI element into place, off screen, or to a new spot with eased slides timed in unscaled
 * time, and can destroy it afterward. CallSlideIn, CallSlideOut and CallReposition each stop all
 * three movement coroutines by name before starting their own, so one motion runs at a time; they
 * share activePosition as the target. The public sliding flag is true during slide-ins and
 * slide-outs, and DelayDestroy waits on it. Awake detaches the object from its parent and Start
 * keeps it alive across scene loads.
 */
using UnityEngine;
using System.Collections;

public class UISliderScript : MonoBehaviour {

    public SpriteRenderer mySelector;

    /// <summary>
    /// awayHeight is the vertical offset for off-screen positions. slideTime is the span timer must
    /// cover, but timer grows by scaled-down steps, so real durations are longer.
    /// </summary>
    float awayHeight = 24.0f;
    float slideTime = 0.2f;

    Vector3 activePosition;

    bool destroyAfterSlide; //Tell it to delete itself when it's done with what it's doing.

    public bool sliding;

    void Awake(){
        // Unity's DontDestroyOnLoad in Start works only on root objects, so the object is detached
        // here first.
        transform.parent = null;
    }

    void Start(){
        DontDestroyOnLoad(gameObject);
    }

    public void CallSlideIn(Vector3 targetPosition, bool fromTop){
        // Both slide calls do nothing while the object is inactive, since coroutines cannot start
        // on an inactive object.
        if ( gameObject.activeInHierarchy ){
            if ( fromTop ){
                transform.position = (targetPosition + new Vector3(0.0f,awayHeight,0.0f));
            } else {
                transform.position = (targetPosition + new Vector3(0.0f,-awayHeight,0.0f));
            }
            activePosition = targetPosition;
            StopCoroutine("Repos");
            StopCoroutine("SlideOut");
            StopCoroutine("SlideIn");
            StartCoroutine("SlideIn");
        }
    }

    public void CallSlideOut(bool toTop, bool destroyWhenDone = false){
        if ( gameObject.activeInHierarchy ){
            // destroyAfterSlide stays set after this slide, so a later ZapAway also destroys the
            // object.
            destroyAfterSlide = destroyWhenDone;
            StopCoroutine("Repos");
            StopCoroutine("SlideIn");
            StopCoroutine("SlideOut");
            StartCoroutine("SlideOut",toTop);
        }
    }

    /// <summary>
    /// Unlike the slide calls, this has no active-in-hierarchy check.
    /// </summary>
    public void CallReposition(Vector3 newPos){
        activePosition = newPos;
        StopCoroutine("Repos");
        StopCoroutine("SlideOut");
        StopCoroutine("SlideIn");
        StartCoroutine("Repos");
    }

    /// <summary>
    /// Stops all motion at once. The object is destroyed if the last slide-out asked for it;
    /// otherwise it jumps to y 25, keeping x and setting z to 0.
    /// </summary>
    public void ZapAway(){
        StopCoroutine("Repos");
        StopCoroutine("SlideIn");
        StopCoroutine("SlideOut");
        sliding = false;
        if ( destroyAfterSlide ){
            Destroy(gameObject);
            return;
        }
        transform.position = new Vector3(transform.position.x,25.0f,0.0f);
    }

    IEnumerator Repos(){
        // sliding stays false during and after the move, so DelayDestroy does not wait on a
        // reposition.
        sliding = false;
        float timer = 0;

        float smoother = 1.0f;
        float preSmoother = 0.01f; //For making the transition smooth and natural. This really helps.

        Vector3 startPos = this.transform.position;

        // preSmoother climbs from 0.01 to 1 at 2 per second, taking about half a second; then
        // smoother falls from 1 toward 0.01 at 4 per second. Timer speed therefore rises and then
        // falls, easing both ends.
        while ( timer < slideTime ){
            transform.position = Vector3.Lerp(startPos,activePosition,timer/slideTime);
            if ( preSmoother < 1.0f ){
                preSmoother += Time.unscaledDeltaTime*2.0f;
            } else {
                preSmoother = 1.0f;
                //After presmoother is done, start the regular smoother.
                if ( smoother > 0.01f ){
                    smoother -= Time.unscaledDeltaTime*4.0f;
                } else {
                    smoother = 0.01f;
                }
            }
            timer += Time.unscaledDeltaTime*smoother*preSmoother;
            yield return null;
        }
        this.transform.position = activePosition;
        sliding = false;
    }

    IEnumerator SlideIn(){
        sliding = true;
        float timer = 0;

        float smoother = 1.0f;

        Vector3 startPos = this.transform.position;

        // smoother falls from 1 at 2 per second, so the slide starts fast and eases out. timer
        // reaches 0.2 when t - t² = 0.2, which takes about 0.28 real seconds.
        while ( timer < slideTime ){
            transform.position = Vector3.Lerp(startPos,activePosition,timer/slideTime);
            if ( smoother > 0.01f ){
                smoother -= Time.unscaledDeltaTime*2.0f;
            } else {
                smoother = 0.01f;
            }
            timer += Time.unscaledDeltaTime*smoother;
            yield return null;
        }
        this.transform.position = activePosition;
        sliding = false;
    }

    IEnumerator SlideOut(bool toTop){
        sliding = true;
        float timer = 0;

        float smoother = 0.01f;

        Vector3 startPos = this.transform.position;
        Vector3 endPos = startPos + new Vector3(0.0f,awayHeight,0.0f);
        if ( !toTop ){
            endPos = startPos + new Vector3(0.0f,-awayHeight,0.0f);
        }

        // The reverse of SlideIn: smoother rises from 0.01 at 2 per second, so the motion eases
        // in. The end point is measured from the current position, not from activePosition.
        while ( timer < slideTime ){
            transform.position = Vector3.Lerp(startPos,endPos,timer/slideTime);
            if ( smoother < 1.0f ){
                smoother += Time.unscaledDeltaTime*2.0f;
            } else {
                smoother = 1.0f;
            }
            timer += Time.unscaledDeltaTime*smoother;
            yield return null;
        }
        // Snaps to the exact end, since the loop stops just short of it.
        this.transform.position = endPos;
        sliding = false;
        if ( destroyAfterSlide ){
            Destroy(this.gameObject);
        }
    }

    public void CallDelayDestroy(){
        // Restarting keeps a single waiter, which destroys the object on the first frame sliding
        // is false.
        StopCoroutine("DelayDestroy");
        StartCoroutine("DelayDestroy");
    }

    IEnumerator DelayDestroy(){
        while ( sliding ){
            yield return null;
        }
        Destroy(this.gameObject);
    }
}
