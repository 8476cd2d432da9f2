/*
 * Drives a beetle's SteadyBeetCon as a computer-controlled patroller. Start finds the sibling
 * components and matches heading to the starting facing. Update then feeds heading into
 * bodyHorzInput each frame, while other scripts steer through Turning, Dash and the horn
 * simulators. Turning is rate-limited by a coroutine flag, and Dash sets the inputs briefly
 * through DashFollowthrough before zeroing them. Subclasses hook in through StartingTasks, MySlam
 * and MyThrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIControlScript : MonoBehaviour {

	/// <summary>
	/// Horizontal drive: 1 walks right, -1 walks left; Turning flips the sign.
	/// </summary>
	public float heading = 1f;
	public SteadyBeetCon targetEnemy;
	public SteadyBeetCon myScript;
	public MapLocatonUpdaterScript myLoc;
	public ColliderMapScript theMap;
	public bool patrol = true;
	public bool moving = true;
	public int hornInputSimulator = 1;
	private int navLayermask = 84566016;
	public bool canFly = false;
	public bool turning = false;
	public bool poised = false;
	public bool attackReady = false;
	public bool tryingDash = false;

	void Start () 
	{
		theMap = SkullptorScript.theSkullptor.levelManager.GetComponent<ColliderMapScript>();
		myLoc = GetComponent<MapLocatonUpdaterScript>();
		myLoc.amPlayer = false;
		myScript = GetComponent<SteadyBeetCon>();
		if(!myScript.facingRight)
		{
			transform.localScale = new Vector3(-1f, 1f, 1f);
			heading = -1f;
			myScript.theOrienter = -1;
		}
		StartingTasks();
		// Every 0.5 s after a 1 s delay, Cleanup clears a horn-pressed flag that was left set
		// after the head rotated away from that direction.
		InvokeRepeating("Cleanup", 1f, 0.5f);
	}
	public virtual void StartingTasks ()
	{
		
	}

	void Cleanup() {
		if(myScript.hornDownPressed && myScript.headRot != SteadyBeetCon.HEAD_DOWN) {
			myScript.hornDownPressed = false;
		}
		if(myScript.hornUpPressed && myScript.headRot != SteadyBeetCon.HEAD_UP) {
			myScript.hornUpPressed = false;
		}
	}

	void Update () 
	{
		if(patrol)
		{
			if((myScript.currentStance == SteadyBeetCon.STANCE_STANDING || myScript.currentStance == SteadyBeetCon.STANCE_FLYING) && moving)
			{
				myScript.bodyHorzInput = heading;
			}
			else
			{
				myScript.bodyHorzInput = 0f;
			}
			// Being off the ground overrides the stance check above: a beetle that can fly keeps
			// pushing along heading in the air, and any other beetle gets no horizontal input.
			if(!myScript.feetOnGround)
			{
				if(canFly)
				{
					myScript.bodyHorzInput = heading;
				}
				else 
				{
					myScript.bodyHorzInput = 0f;
				}
			}
		}
	}

	public void AttFromRear ()
	{
		Turning();
	}

	public void Turning ()
	{
		// TurningCooldown sets turning before its first yield, so any further call within the next
		// 0.2 s is ignored and heading flips at most once per window.
		if(!turning)
		{
			StartCoroutine("TurningCooldown");
			heading *= -1f;
		}
	}

	IEnumerator TurningCooldown ()
	{
		turning = true;
		yield return new WaitForSeconds(0.2f);
		turning = false;
	}

	public void SimHornUp () {
		hornInputSimulator = 1;
		myScript.headRot = SteadyBeetCon.HEAD_UP;
		myScript.HornUpPress();
	}

	public void SimHornDown () {
		hornInputSimulator = -1;
		myScript.headRot = SteadyBeetCon.HEAD_DOWN;
		myScript.HornDownPress();
	}

	public void SimHornRelease () {
		hornInputSimulator = 0;
	}

	public virtual IEnumerator MySlam () {
		yield return null;
	}

	public virtual IEnumerator MyThrow () {
		yield return null;
	}

	public bool Dash (Vector2 direction) {
		tryingDash = true;
		// In plunge, rocket or rush stance the dash is skipped but still reported as handled by
		// returning true.
		if (myScript.currentStance != SteadyBeetCon.STANCE_PLUNGE && myScript.currentStance != SteadyBeetCon.STANCE_ROCKET && myScript.currentStance != SteadyBeetCon.STANCE_RUSH) {
			// Probes 6 units along direction, so direction (0.5, 1) checks out to (+3, +6). Any
			// hit on navLayermask refuses the dash and returns false.
			if (!Physics2D.Linecast(transform.position, transform.position + new Vector3(direction.x * 6f, direction.y * 6f, 0), navLayermask)) {
				// Stopping the earlier follow-through first keeps its timer from zeroing the
				// inputs of this new dash early.
				StopCoroutine("DashFollowthrough");
				myScript.bodyHorzInput = direction.x;
				myScript.bodyVertInput = direction.y;
				StartCoroutine("DashFollowthrough");
				return true;
			}
			else {
				tryingDash = false;
				return false;
			}
		} else {
			tryingDash = false;
			return true;
		}

	}

	IEnumerator DashFollowthrough () {
		myScript.wingHeld = true;
		myScript.WingTrigger();
		yield return new WaitForSeconds(0.25f);
		myScript.wingHeld = false;
		myScript.bodyHorzInput = 0;
		myScript.bodyVertInput = 0;
		tryingDash = false;
	}

}
