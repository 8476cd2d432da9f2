/*
 * Drives a ghost enemy that patrols horizontally between two bounds around its spawn point, bobs
 * vertically, and slowly fades in and out. It attacks beetles only while visible enough. Awake
 * fixes the bounds and facing, and Start launches two self-restarting coroutines: Fade/FadeDelay
 * for transparency and Drift for the vertical component. FixedUpdate combines direction and drift
 * into velocity. A trigger contact picks an upward or downward strike, locks the head for one to
 * three seconds, and delivers damage and ghostfire scaled by the current alpha.
 */
using System.Collections;
using UnityEngine;

public class GhostbeetleScript : MonoBehaviour
{
    private bool visible = true;
    bool headLocked;
    int headRot;

    /// <summary>
    /// Horizontal sign, -1 when heading left and 1 when heading right; it is also used as the
    /// sprite's x scale to mirror it.
    /// </summary>
    int theOrienter = 1;

    public bool headingLeft = true;

    public float leftBound = 4f;
    public float rightBound = 4f;

    /// <summary>
    /// World-space x limits computed once from the spawn point; for example, spawn x 10 with the
    /// default 4 and 4 gives 6 and 14.
    /// </summary>
    float finalLeftBound;
    float finalRightBound;

    public float mySpeed = 1f;

    Vector2 myDirection;

    public float driftVal = .75f;
    public float driftCommitment = 2f;

    Vector2 myDrift;

    SpriteRenderer myRenderer;

    public float shiftTime = 3f;

    float prevAlpha;
    float targetAlpha;
    float startingAlpha;

    Animator myAnim;
    Rigidbody2D myBody;

    private void Awake()
    {
        myAnim = GetComponent<Animator>();
        myRenderer = GetComponent<SpriteRenderer>();
        myBody = GetComponent<Rigidbody2D>();

        // Fading starts from the editor alpha and heads toward zero first.
        startingAlpha = myRenderer.color.a;
        prevAlpha = startingAlpha;
        targetAlpha = 0f;

        Vector2 spawnPoint = transform.position;

        if (headingLeft)
        {
            theOrienter = -1;
        }
        else
        {
            theOrienter = 1;
        }

        transform.localScale = new Vector3(theOrienter, transform.localScale.y, transform.localScale.z);

        myDirection = new Vector2(theOrienter, 0);

        finalLeftBound = spawnPoint.x - leftBound;
        finalRightBound = spawnPoint.x + rightBound;
    }

    private void Start()
    {
        StartCoroutine(Fade());
        StartCoroutine(Drift());
    }

    private void Update()
    {
        myAnim.SetInteger("HeadRot", headRot);

        // Below 0.05 alpha the ghost counts as invisible, and OnTriggerEnter2D ignores contacts.
        if (myRenderer.color.a <= 0.05f)
        {
            visible = false;
        }
        else
        {
            visible = true;
        }

        // Only the bound ahead is tested. ChangeDirection flips headingLeft, so later frames test
        // the other bound and the turn does not repeat.
        if (headingLeft)
        {
            if (transform.position.x <= finalLeftBound)
            {
                ChangeDirection();
            }
        }
        else
        {
            if (transform.position.x >= finalRightBound)
            {
                ChangeDirection();
            }

        }

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (visible)
        {
            if(!headLocked)
            {
                if (col.transform.root.GetComponent<SteadyBeetCon>())
                {
                    // Contacts on the immunity and feeler layers are skipped even when they belong
                    // to a beetle.
                    if (col.gameObject.layer != SkullptorScript.LAYER_IMMUNITY && col.gameObject.layer != SkullptorScript.LAYER_FEELER)
                    {
                        StartCoroutine(UnlockHead());

                        Vector2 hitAngle = Vector2.zero;
                        // Integer Random.Range excludes the upper bound, so this yields 0 or 1
                        // with equal odds. A 1 becomes attack type 3 with an upward push, and a 0
                        // becomes type 0 with a downward push; each gets a random horizontal part
                        // toward the facing.
                        int attackType = Random.Range(0, 2);
                        if (attackType > 0)
                        {
                            attackType = 3;


                            hitAngle = new Vector2(Random.Range(0f, 1f) * theOrienter, 1);
                            headRot = -1;

                        }
                        else
                        {
                            attackType = 0;

                            hitAngle = new Vector2(Random.Range(0f, 1f) * theOrienter, -1);
                            headRot = 1;
                        }
                        StartCoroutine(GhostAttack(col.transform.root.GetComponent<SteadyBeetCon>(), attackType, hitAngle));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.1 s, flips headRot to the opposite pose, then applies the hit. Strength and
    /// ghostfire duration both read alpha at that moment, so at full alpha strength is 1.05 to 1.15
    /// and the burn lasts 4 to 10 s, with the burn scaling in proportion to alpha.
    /// </summary>
    IEnumerator GhostAttack(SteadyBeetCon victim, int attType, Vector2 attAngle)
    {
        yield return new WaitForSeconds(0.1f);
        headRot = headRot * -1;

		victim.ApplyAttack(attType, 1, Random.Range(0.05f, 0.15f) + myRenderer.color.a, 1f, attAngle, victim.GetComponent<SteadyBeetCon>().lastAttacker, false);
        victim.SetStatusGhostfire(Random.Range(4f, 10f) * myRenderer.color.a, victim.lastAttacker);
    }

    /// <summary>
    /// Blocks new attacks for one to three seconds, then resets headRot to the neutral pose.
    /// </summary>
    private IEnumerator UnlockHead()
    {
        headLocked = true;
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        headLocked = false;
        headRot = 0;
    }

    /// <summary>
    /// Lerps alpha from prevAlpha to targetAlpha over shiftTime. FadeDelay then swaps the two and
    /// holds for shiftTime before fading back, so the ghost keeps alternating between its starting
    /// alpha and zero.
    /// </summary>
    IEnumerator Fade()
    {
        Vector4 startingColor = new Vector4(myRenderer.color.r, myRenderer.color.g, myRenderer.color.b, prevAlpha);
        Vector4 colorDest = new Vector4(myRenderer.color.r, myRenderer.color.g, myRenderer.color.b, targetAlpha);

        float theTimer = 0f;

        while (theTimer < shiftTime)
        {
            myRenderer.color = Vector4.Lerp(startingColor, colorDest, theTimer / shiftTime);
            theTimer = theTimer + Time.deltaTime;
            yield return null;
        }

        StartCoroutine(FadeDelay());
    }

    IEnumerator FadeDelay()
    {
        float prepAlpha = targetAlpha;
        targetAlpha = prevAlpha;
        prevAlpha = prepAlpha;

        yield return new WaitForSeconds(shiftTime);

        StartCoroutine(Fade());
    }

    /// <summary>
    /// Negates driftVal before use, so the first drift with the default 0.75 is downward; it then
    /// flips every driftCommitment seconds.
    /// </summary>
    IEnumerator Drift()
    {
        driftVal *= -1;
        myDrift = new Vector2(0, driftVal);

        yield return new WaitForSeconds(driftCommitment);

        StartCoroutine(Drift());
    }

    void ChangeDirection()
    {
        theOrienter *= -1;
        transform.localScale = new Vector3(theOrienter, transform.localScale.y, transform.localScale.z);

        headingLeft = !headingLeft;

        myDirection = new Vector2(theOrienter, 0);
    }

    /// <summary>
    /// Drift is added to the unit horizontal direction before scaling; for example, heading left
    /// with drift -0.75 and speed 1 gives velocity (-1, -0.75).
    /// </summary>
    void FixedUpdate()
    {
        myBody.velocity = (myDirection + myDrift) * mySpeed;
    }

    /// <summary>
    /// Narrows the patrol to one unit either side of the current position, sets drift reversal to
    /// every 3 s with magnitude 1, and destroys the ghost 6 s later. The running Drift negates the
    /// new value on its next restart, so the first new drift is -1.
    /// </summary>
    public void FabricationProtocol()
    {
		finalLeftBound = transform.position.x - 1;
        finalRightBound = transform.position.x + 1;

        driftCommitment = 3;
        driftVal = 1;

        StartCoroutine(Timeout());
    }

    IEnumerator Timeout()
    {
        yield return new WaitForSeconds(6f);
        Destroy(gameObject);
    }

}
