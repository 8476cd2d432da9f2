/*
 * Samples nearby wind zones every 0.2 seconds and writes a drift vector into the bot's
 * windCompensation. It also writes an idleCompensation nudge that pushes the bot back from the
 * camera limits. Trigger contacts with arena bounds or falling acid become sensor commands on the
 * same BeetBotScript. Nothing happens until myBotScript has been assigned by other code, because
 * both the sampling and the trigger handling wait on haveBrain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeetBotSensorScript : MonoBehaviour
{
    public BeetBotScript myBotScript;
    bool haveBrain;
    /// <summary>
    /// Layer mask for the line-of-sight test between this sensor and a wind source; a hit on any of
    /// these layers keeps that wind from affecting the bot.
    /// </summary>
    int windCheckLinecast = 671757;

    void Awake ()
	{
		StartCoroutine (Startup ());
	}

    /// <summary>
    /// Polls once per frame until myBotScript is set. Only then is haveBrain raised and sampling
    /// started, since SetDrift dereferences myBotScript on every call.
    /// </summary>
    IEnumerator Startup()
    {
        while(myBotScript == null)
        {
			yield return null;
		}
        haveBrain = true;

		InvokeRepeating ("SetDrift", 0.2f, 0.2f);
    }

    /// <summary>
    /// Wind comes from the first blowing WindScript within 0.5 units of the root whose source is in
    /// clear line of sight. The loop stops at the first nonzero result, so overlapping winds do not
    /// add. The result is the negated direction scaled by strength: direction (1,0) with strength 2
    /// while airborne gives (-2,0).
    /// </summary>
    void SetDrift()
    {
        Collider2D[] windCols = Physics2D.OverlapCircleAll(transform.root.position, 0.5f, 262144);

        Vector2 results = Vector2.zero;

        for (int i = 0; i < windCols.Length; i++)
        {
            WindScript wS = windCols[i].GetComponent<WindScript>();

            if (wS != null)
            {
                if (wS.blowing)
                {
                    bool shouldBlow = false;

                    // The linecast target keeps the source's coordinate on the wind axis and the
                    // root's coordinate on the other axis, so only an obstruction between the bot
                    // and the source along the wind's line blocks it.
                    if (wS.vertWind)
                    {
                        // Eg, if wS.windSource.y (vertical), compare to root.position.x (horizontal)
                        if (!Physics2D.Linecast(transform.position, new Vector2(transform.root.position.x, wS.windSource.y), windCheckLinecast))
                        {
                            shouldBlow = true;
                        }
                    }
                    else
                    {
						// Eg, if wS.windSource.x (horizontal), compare to root.position.y (vertical)
						if (!Physics2D.Linecast(transform.position, new Vector2(wS.windSource.x, transform.root.position.y), windCheckLinecast))
						{
							shouldBlow = true;
                        }
                    }

                    if (shouldBlow)
                    {
                        if (myBotScript.gameObject.GetComponent<SteadyBeetCon>().feetOnGround)
                        {
                            // We're standing on floor, drift sideways
                            results = (new Vector2(-wS.windDirection.x, 0)) * wS.windStrength;
                        }
                        else
                        {
                            // We're in the air, drift against the whole wind
                            results = (-wS.windDirection) * wS.windStrength;
                        }
                    }
                }
            }

            if (results != Vector2.zero)
            {
                break;
            }
        }

        // Written on every tick, so leaving all wind zones resets the compensation to zero.
        myBotScript.windCompensation = results;

        // Acclimator helpers
        if (transform.root.position.x < SkullptorScript.theSkullptor.theCamera.limitLeft + 3)
        {
            // Within 3 units of the left camera limit the horizontal nudge is +0.5, within 3 of
            // the right limit it is -0.5, otherwise zero; the vertical component is carried over
            // here and set separately below.
            myBotScript.idleCompensation = new Vector2(0.5f, myBotScript.idleCompensation.y);
        }
        else if (transform.root.position.x > SkullptorScript.theSkullptor.theCamera.limitRight - 3)
        {
            myBotScript.idleCompensation = new Vector2(-0.5f, myBotScript.idleCompensation.y);
        }
        else
        {
            myBotScript.idleCompensation = new Vector2(0, myBotScript.idleCompensation.y);
        }
        // The upward nudge near the bottom limit applies only while the feet are off the ground,
        // so a bot standing on the floor is not pushed up; near the top the downward nudge applies
        // either way.
        if (transform.root.position.y < SkullptorScript.theSkullptor.theCamera.limitDown + 3 && !myBotScript.gameObject.GetComponent<SteadyBeetCon>().feetOnGround)
        {
            myBotScript.idleCompensation = new Vector2(myBotScript.idleCompensation.x, 0.5f);
        }
        else if (transform.root.position.y > SkullptorScript.theSkullptor.theCamera.limitUp - 3)
        {
            myBotScript.idleCompensation = new Vector2(myBotScript.idleCompensation.x, -0.5f);
        }
        else
        {
            myBotScript.idleCompensation = new Vector2(myBotScript.idleCompensation.x, 0);
        }
    }

    /// <summary>
    /// Ignored until haveBrain is set. Arena bounds stop the bot, start bound avoidance and return
    /// early, so that contact is not also tested for acid; falling acid sends a rush command
    /// instead.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
	{
		if (haveBrain)
        {
            if (col.gameObject.layer == SkullptorScript.LAYER_ARENABOUNDS)
            {
                myBotScript.SensorCommand(BeetBotScript.SCOMAND_STOP);
                myBotScript.BoundAvoid();
                return;
            }

            if (col.GetComponent<FallingAcidScript>())
            {
                myBotScript.SensorCommand(BeetBotScript.SCOMAND_RUSH);
            }
        }
    }
}
