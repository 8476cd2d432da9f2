/*
 * Feeler for the boomer bot that turns it at obstacles ahead and releases its charged horn attack
 * against player beetles. A non-beetle collider on the facing side turns the bot unless it carries
 * a RunestoneRadiusScript or the root overlaps the masked layers within 0.5 units. Contact with
 * another CPU beetle also turns it. MyAttack is where a charge started by the danger zone is
 * released, so attackReady from BoomerControl's ChargeAttack must already be true.
 */
using UnityEngine;

public class BoomerFeeler : AISenseScript
{
    public float boomerResumeTime = 0.25f;

    private void Awake()
    {
        myBrain = transform.root.GetComponent<BoomerControl>();
        landlubber = true;
    }

    void OnTriggerStay2D(Collider2D col)
	{
        SteadyBeetCon otherBeetle = col.transform.root.GetComponent<SteadyBeetCon>();
        if (otherBeetle == null)
        {
            if (!myBrain.turning)
            {
                if ((myScript.theOrienter > 0 && col.transform.position.x > transform.root.position.x) ||
                    (myScript.theOrienter < 0 && col.transform.position.x < transform.root.position.x))
                {
                    if (!col.gameObject.GetComponent<RunestoneRadiusScript>())
                    {
                        // An overlap on these layers around the root suppresses the turn.
                        if (!Physics2D.OverlapCircle(transform.root.position, 0.5f, 17170432))
                        {
                            myBrain.Turning();
                        }
                    }
                }
            }
        }
        else
        {
            if (col.transform.root != transform.root)
            {
                if (!otherBeetle.cpuEnemy)
                {
                    MyAttack(col);
                }
                else
                {
                    if (otherBeetle.cpuEnemy)
                    {
                        myBrain.Turning();
                    }
                }
            }
        }
    }

	/// <summary>
	/// The release path needs a ready brain, no cooldown and a standing, flying or airborne stance.
	/// It fires the horn that matches headRot, ends poised, starts the cooldown and returns before
	/// the throwable check. If the head is neither up nor down, nothing fires but the flags are
	/// still cleared.
	/// </summary>
	public override void MyAttack(Collider2D col)
	{
		if (myBrain.attackReady) {
			if (!attackCooling) {
				if (myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING || myBrain.myScript.currentStance == SteadyBeetCon.STANCE_FLYING || myBrain.myScript.currentStance == SteadyBeetCon.STANCE_AIRBORNE) {
					//Continue with the attack!
					if (myBrain.myScript.headRot == SteadyBeetCon.HEAD_UP) {
						myScript.ReleaseHornUp ();
					} else if (myBrain.myScript.headRot == SteadyBeetCon.HEAD_DOWN) {
						myScript.ReleaseHornDown ();
					}

					myBrain.attackReady = false;
					myBrain.poised = false;

					StartCoroutine (AttackCooler ());
					return;
				}
			}
        }

        if (col.GetComponent<ThrowableScript>() != null && !attackCooling && !myBrain.poised)
        {
            // We got froggy, and a throwable is visible. CHARGE!
            Debug.Log("Secondcon.");
            StartCoroutine(AttackCooler());
            StartCoroutine(myBrain.myScript.Rush());
        }
    }
}
