/*
 * Feeler that turns its bot at obstacles ahead and releases a charged horn attack when a player
 * beetle is inside it. Its brain is the root's BoomerControl, and it uses AISenseScript members
 * such as myScript and attackCooling. A non-beetle collider outside the arena-bounds layer turns
 * the bot only when it lies on the side the bot faces. Contact with another CPU beetle also calls
 * Turning.
 */
using UnityEngine;

public class BlasterFeeler : AISenseScript
{
	public float boomerResumeTime = 0.25f;

	private void Awake()
	{
		myBrain = transform.root.GetComponent<BoomerControl>();
		landlubber = true;
	}

	void OnTriggerStay2D(Collider2D col)
	{
		SteadyBeetCon otherBeetle = col.transform.root.GetComponent<SteadyBeetCon> ();
		if (otherBeetle == null) {
			if (!myBrain.turning && col.gameObject.layer != SkullptorScript.LAYER_ARENABOUNDS) // Not self-collider
			{
				if ((myScript.theOrienter > 0 && col.transform.position.x > transform.root.position.x) ||
				    (myScript.theOrienter < 0 && col.transform.position.x < transform.root.position.x)) {
					myBrain.Turning ();
				}
			}
		} else {
			if (col.transform.root != transform.root) {
				if (!otherBeetle.cpuEnemy) {
					MyAttack (col);
				} else {
					if (otherBeetle.cpuEnemy) {
						myBrain.Turning ();
					}
				}
			}
		}
	}

	/// <summary>
	/// The release path needs attackReady, no cooldown and a standing, flying or airborne stance.
	/// It fires the horn that matches headRot, clears attackReady and poised, starts the cooldown
	/// and returns. Otherwise, a throwable collider, when not cooling or poised, starts a cooldown
	/// and a rush.
	/// </summary>
	public override void MyAttack(Collider2D col)
	{
		if (myBrain.attackReady) {
			if (!attackCooling) {
				if (myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING || myBrain.myScript.currentStance == SteadyBeetCon.STANCE_FLYING || myBrain.myScript.currentStance == SteadyBeetCon.STANCE_AIRBORNE) {
					//Continue with the attack!
					Debug.Log ("Going for it.");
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
