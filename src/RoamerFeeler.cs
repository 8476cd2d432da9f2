/*
 * Steers the roamer after a randomly chosen human player and triggers its melee attacks. ReadMark,
 * repeated every 0.1 s after 2 s, first picks a mark from the living human slots. It then copies
 * the mark's horizontal input when the way is open and sets vertical input to hold altitude.
 * MyAttack starts a random slam or throw on RoamerControl together with AttackCooler.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoamerFeeler : AISenseScript
{
	/// <summary>
	/// Obstacles for movement probes: terrain, ground, hazards, walls, trouble zones and arena
	/// bounds.
	/// </summary>
	private int navigationLayermask = (1 << SkullptorScript.LAYER_MISC_TERRAIN) | (1 << SkullptorScript.LAYER_GROUND) | (1 << SkullptorScript.LAYER_HAZARD) | (1 << SkullptorScript.LAYER_WALL) | (1 << SkullptorScript.LAYER_FEELER_TROUBLE) | (1 << SkullptorScript.LAYER_ARENABOUNDS);

	public SteadyBeetCon myMark;

	private void Awake()
	{
		myLoc = base.transform.root.GetComponent<MapLocatonUpdaterScript>();
		InvokeRepeating("ReadMark", 2f, 0.1f);
	}

	private void ReadMark()
	{
		// A mark is kept until destroyed; with no living human, horizontal input is left as it
		// was.
		if (myMark == null)
		{
			List<int> livingHumans = new List<int>();
			for (int i = 0; i < 4; i++)
			{
				if (SkullptorScript.theSkullptor.pHuman[i] && SkullptorScript.theSkullptor.pBrain[i] != null)
				{
					livingHumans.Add(i);
				}
			}
			if (livingHumans.Count > 0)
			{
				myMark = SkullptorScript.theSkullptor.pBrain[livingHumans[Random.Range(0, livingHumans.Count)]];
			}
		}
		else if (!myBrain.tryingDash)
		{
			bool followMark = false;
			// Follows when 4 units that way are clear, or when blocked but moving left from at or
			// past the right camera limit (or right from the left limit); otherwise it stops.
			if ((myMark.bodyHorzInput < 0f && (!Physics2D.Linecast(base.transform.position, base.transform.position + new Vector3(-4f, 0f, 0f), navigationLayermask) || base.transform.position.x >= SkullptorScript.theSkullptor.theCamera.limitRight)) || (myMark.bodyHorzInput > 0f && (!Physics2D.Linecast(base.transform.position, base.transform.position + new Vector3(4f, 0f, 0f), navigationLayermask) || base.transform.position.x <= SkullptorScript.theSkullptor.theCamera.limitLeft)))
			{
				followMark = true;
			}
			if (followMark)
			{
				myScript.bodyHorzInput = myMark.bodyHorzInput;
			}
			else
			{
				myScript.bodyHorzInput = 0f;
			}
		}
		if (myScript.isFlying)
		{
			// While flying, it rises fully if 6 units above are clear, at half input near the
			// arena floor bound or camera bottom, and otherwise holds.
			if (!Physics2D.Linecast(base.transform.position, base.transform.position + new Vector3(0f, 6f, 0f), navigationLayermask))
			{
				myScript.bodyVertInput = 1f;
			}
			else if (Physics2D.Linecast(base.transform.position, base.transform.position + new Vector3(0f, -3f, 0f), 1 << SkullptorScript.LAYER_ARENABOUNDS) || base.transform.position.y <= SkullptorScript.theSkullptor.theCamera.limitDown)
			{
				myScript.bodyVertInput = 0.5f;
			}
			else
			{
				myScript.bodyVertInput = 0f;
			}
		}
		else
		{
			myScript.bodyVertInput = 0f;
		}
	}

	public override void MyAttack(Collider2D col)
	{
		if (myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING && !attackCooling && myBrain.myScript.currentStance == SteadyBeetCon.STANCE_STANDING && !attackCooling)
		{
			int num = Random.Range(0, 2);
			if (num == 1)
			{
				StartCoroutine(myBrain.MySlam());
			}
			else if (num == 0)
			{
				StartCoroutine(myBrain.MyThrow());
			}
			StartCoroutine(AttackCooler());
		}
	}
}
