/*
 * Danger zone ahead of a boomer bot that starts its attack charge when a player beetle is inside
 * it, and turns the charge into a rush if the target slips away. The charge runs through
 * PrepareToAttack and is followed by a repeating check of three horizontal lines across the zone.
 * When all three lines miss bug and immunity colliders, or a bug leaves the trigger, Chase cancels
 * the charge and rushes. The chasing flag and the poised test keep Chase from running twice for
 * one charge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomerDangerZoneScript : MonoBehaviour
{
    BoomerControl myBrain;
    BoomerFeeler myFeeler;
    /// <summary>
    /// Single-layer masks that Awake adds into targetMask for the recheck linecasts.
    /// </summary>
    int bugLayerCheck = 1 << SkullptorScript.LAYER_BUG;
	int immunityLayerCheck = 1 << SkullptorScript.LAYER_IMMUNITY;
    int targetMask;
    float halfWidth;
    float halfHeight;
    bool chasing;

    private void Awake()
    {
        targetMask = bugLayerCheck + immunityLayerCheck;
        // Half width comes from the box collider's size, but half height comes from the
        // transform's vertical scale.
        halfWidth = GetComponent<BoxCollider2D>().size.x / 2;
        halfHeight = transform.localScale.y / 2;
    }

    private void Start()
    {
        myBrain = transform.root.GetComponent<BoomerControl>();
        myFeeler = GetComponentInParent<BoomerFeeler>();
    }

    /// <summary>
    /// Every gate must pass: the other root is a beetle that is not a CPU enemy; the bot is not
    /// poised, cooling, bracing or locked out of either head direction; and punchbug mode is off.
    /// Once PrepareToAttack sets poised, later stay calls stop at the poised test.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
	{
        if (col.transform.root.GetComponent<SteadyBeetCon>())
        {
            if (!myBrain.poised)
            {
                if (!myFeeler.attackCooling)
                {
                    if (myBrain.myScript.currentStance != SteadyBeetCon.STANCE_BRACING)
                    {
                        if (!col.transform.root.GetComponent<SteadyBeetCon>().cpuEnemy)
                        {
                            if (!myBrain.myScript.lockoutHeadUp)
                            {
                                if (!myBrain.myScript.lockoutHeadDown)
                                {
                                    if (!myBrain.punchbugMode)
                                    {
                                        myBrain.PrepareToAttack();
                                        InvokeRepeating("DoubleCheckTarget", 0.5f, 0.1f);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The three lines span the zone's width at its top, middle and bottom, shifted by theOrienter
    /// in the facing direction. With halfWidth 1 and theOrienter 1, each line runs from x+0 to x+2.
    /// Only when all three miss is the repeat cancelled and a chase started.
    /// </summary>
    void DoubleCheckTarget()
    {
		Vector2 topStart = new Vector2 (transform.position.x - halfWidth + myBrain.myScript.theOrienter, transform.position.y + halfHeight);
		Vector2 topEnd = new Vector2 (transform.position.x + halfWidth + myBrain.myScript.theOrienter, transform.position.y + halfHeight);
        Vector2 bottomStart = new Vector2(transform.position.x - halfWidth + myBrain.myScript.theOrienter, transform.position.y - halfHeight);
        Vector2 bottomEnd = new Vector2(transform.position.x + halfWidth + myBrain.myScript.theOrienter, transform.position.y - halfHeight);
        Vector2 midStart = new Vector2(transform.position.x - halfWidth + myBrain.myScript.theOrienter, transform.position.y);
        Vector2 midEnd = new Vector2(transform.position.x + halfWidth + myBrain.myScript.theOrienter, transform.position.y);

        RaycastHit2D hit1 = Physics2D.Linecast(topStart, topEnd, targetMask);
        RaycastHit2D hit2 = Physics2D.Linecast(bottomStart, bottomEnd, targetMask);
        RaycastHit2D hit3 = Physics2D.Linecast(midStart, midEnd, targetMask);

		Debug.DrawLine(topStart, topEnd, Color.blue);
		Debug.DrawLine(bottomStart, bottomEnd, Color.blue);
		Debug.DrawLine(midStart, midEnd, Color.blue);

        if (hit1.collider == null)
        {
            if (hit2.collider == null)
            {
                if (hit3.collider == null)
                {
                    CancelInvoke("DoubleCheckTarget");
                    Chase();
                }
            }
        }
    }

    /// <summary>
    /// A bug leaving the trigger also ends the recheck and tries a chase; Chase does nothing unless
    /// the bot is still poised.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.layer == SkullptorScript.LAYER_BUG) {
			CancelInvoke ("DoubleCheckTarget");
			Chase ();
		}
	}

    void Chase()
    {
        if (myBrain.poised && !chasing)
        {
            chasing = true;
            myBrain.poised = false;

            myBrain.CancelAttackCharge();

            myBrain.attackReady = false;
            myBrain.myScript.hornUpPressed = false;
            myBrain.myScript.hornDownPressed = false;
            StartCoroutine(myBrain.myScript.Rush());
            StartCoroutine(EndChase());
        }
    }

    /// <summary>
    /// Releases the held wing 0.15 seconds into the rush and clears chasing so a later charge can
    /// chase again.
    /// </summary>
    IEnumerator EndChase()
    {
        yield return new WaitForSeconds(0.15f);
        myBrain.myScript.wingHeld = false;
        chasing = false;
    }
}
