/*
 * Drives a flying enemy beetle by feeding simulated horn input to its controller (myScript). Awake
 * starts several repeating timers. One keeps the roamer facing its mark while an attack is
 * prepared. Another runs a periodic charged shot through the Hado methods. Depending on the mode,
 * a third either keeps firestorm on and heals, or heals and spawns skeletons. PrepareToAttack
 * cancels any charge and starts MySlam or MyThrow, while preparingAttack and chargingHado keep the
 * two attack paths from overlapping.
 */
using System.Collections;
using UnityEngine;

public class RoamerControl:AIControlScript
{
	public bool preparingAttack;

	public RoamerFeeler myFeeler;

	public bool scarabMode;

	public bool skeleMode;

	private SteadyBeetCon myTarget;

	/// <summary>
	/// Distance at or below which a pending slam or throw is released; releaseRange is the distance
	/// at which the wait gives up.
	/// </summary>
	private float strikeRange = 1.25f;

	private float releaseRange = 4f;

	public GameObject skelSpawnject;

	private bool chargingHado;

	private void Awake()
	{
		canFly = true;
		patrol = false;
		InvokeRepeating("RoamerUpdate", 0.1f, 0.01f);
		InvokeRepeating("HadoHarras", 12f, 8f);
		// The mode flags are read only here, so they must already be set when Awake runs.
		if (scarabMode)
		{
			InvokeRepeating("ScarabRegin", 1f, 0.5f);
		}
		else if (skeleMode)
		{
			InvokeRepeating("SkeletonReign", 10f, 10f);
		}
	}

	private void ScarabRegin()
	{
		if (myScript.currentPup != PowerupScript.PUP_FIRESTORM)
		{
			myScript.PupFirestorm();
		}
		// Heals by (enemyAmount - 1) / 10 per tick; with 3 enemies that is 0.2 every 0.5 s,
		// clamped at zero.
		myScript.currentDamage -= (SkullptorScript.theSkullptor.enemyAmount - 1f) / 10f;
		if (myScript.currentDamage < 0f)
		{
			myScript.currentDamage = 0f;
		}
		myScript.UpdateHealthAmount(doSpike: false, doAnger: false);
	}

	private void SkeletonReign()
	{
		myScript.currentDamage -= (SkullptorScript.theSkullptor.enemyAmount - 1f) / 10f;
		if (myScript.currentDamage < 0f)
		{
			myScript.currentDamage = 0f;
		}
		myScript.UpdateHealthAmount(doSpike: false, doAnger: false);
		SpawnSkeleton();
	}

	private void SpawnSkeleton()
	{
		Debug.Log("Skelepawn.");
		// The cap scales with active players: with 2 players at most 10 enemies, or 16 in ultra
		// mode.
		int enemyCap = 8 + SkullptorScript.theSkullptor.playersActive;
		if (SkullptorScript.theSkullptor.ultraMode)
		{
			enemyCap = 14 + SkullptorScript.theSkullptor.playersActive;
		}
		if (SkullptorScript.theSkullptor.levelManager.allEnemies.Count < enemyCap)
		{
			Object.Instantiate(skelSpawnject, base.transform.position + new Vector3(myScript.theOrienter, 0f, 0f), Quaternion.identity);
		}
	}

	private void RoamerUpdate()
	{
		// A positive simulated horn sets headRot 2, which FinishHHado releases upward; negative
		// sets 0; zero leaves it unchanged.
		if (hornInputSimulator > 0)
		{
			myScript.headRot = 2;
		}
		else if (hornInputSimulator < 0)
		{
			myScript.headRot = 0;
		}
		if (myFeeler.myMark != null && preparingAttack && ((myFeeler.myMark.transform.position.x < base.transform.position.x && myScript.theOrienter > 0) || (myFeeler.myMark.transform.position.x > base.transform.position.x && myScript.theOrienter < 0)))
		{
			myScript.AboutFace();
		}
	}

	public override IEnumerator MySlam()
	{
		SimHornUp();
		// Starting just above strikeRange makes the wait loop run at least once; it then polls
		// each frame until in range, beyond releaseRange or the target is gone.
		float targDist = strikeRange + 0.1f;
		while (targDist > strikeRange && targDist < releaseRange && myTarget != null)
		{
			targDist = Vector2.Distance(base.transform.position, myTarget.transform.position);
			yield return null;
		}
		// Only 8 or more units or a lost target cancels, so a target that ended the wait at 5
		// units still gets the release.
		if (targDist >= 8f || myTarget == null)
		{
			CancelAttackCharge();
			yield break;
		}
		myScript.ReleaseHornUp();
		// preparingAttack stays set until the feeler's cooldown ends and the horn is let go.
		while (myFeeler.attackCooling)
		{
			yield return null;
		}
		SimHornRelease();
		preparingAttack = false;
	}

	public override IEnumerator MyThrow()
	{
		SimHornDown();
		float targDist = strikeRange + 0.01f;
		while (targDist > strikeRange && targDist < releaseRange && myTarget != null)
		{
			targDist = Vector2.Distance(base.transform.position, myTarget.transform.position);
			yield return null;
		}
		if (targDist >= 8f || myTarget == null)
		{
			CancelAttackCharge();
			yield break;
		}
		myScript.ReleaseHornDown();
		while (myFeeler.attackCooling)
		{
			yield return null;
		}
		SimHornRelease();
		preparingAttack = false;
	}

	private void HadoHarras()
	{
		// Fires only when no slam or throw is pending, no charge is running and the beetle stands.
		if (!preparingAttack && !chargingHado && myScript.currentStance == SteadyBeetCon.STANCE_STANDING)
		{
			chargingHado = true;
			StartCoroutine("HHadoFolowthrough");
		}
	}

	private IEnumerator HHadoFolowthrough()
	{
		if (Random.Range(0, 2) == 0)
		{
			SimHornDown();
		}
		else
		{
			SimHornUp();
		}
		myScript.chargingHado = true;
		// The threshold is multiplied and stored back, so each charge waits 1% longer: 2 s, then
		// 2.02 s, then 2.0402 s.
		yield return new WaitForSeconds(myScript.lV2AttackThresh *= 1.01f);
		FinishHHado();
	}

	private void FinishHHado()
	{
		// nearestPlayer 6 means no player was found; wantedFacing then stays -1, so the roamer
		// faces left.
		float nearestDist = 999999.9f;
		int nearestPlayer = 6;
		int wantedFacing = -1;
		bool lineClear = true;
		for (int i = 0; i < 4; i++)
		{
			if (SkullptorScript.theSkullptor.pBrain[i] != null && Vector2.Distance(base.transform.position, SkullptorScript.theSkullptor.pBrain[i].transform.position) < nearestDist)
			{
				nearestDist = Vector2.Distance(base.transform.position, SkullptorScript.theSkullptor.pBrain[i].transform.position);
				nearestPlayer = i;
			}
		}
		if (nearestPlayer < 6 && SkullptorScript.theSkullptor.pBrain[nearestPlayer].transform.position.x > base.transform.position.x)
		{
			wantedFacing = 1;
		}
		if (myScript.theOrienter != wantedFacing)
		{
			myScript.AboutFace();
		}
		if (nearestPlayer < 6)
		{
			// Only the bug layer is tested: terrain does not block the shot, but any other
			// player-0 beetle on the line does.
			RaycastHit2D[] lineHits = Physics2D.LinecastAll(base.transform.position, SkullptorScript.theSkullptor.pBrain[nearestPlayer].transform.position, 1 << SkullptorScript.LAYER_BUG);
			for (int j = 0; j < lineHits.Length; j++)
			{
				if (lineHits[j].transform.root.GetComponent<SteadyBeetCon>().playerNumber == 0 && lineHits[j].transform.root.GetComponent<SteadyBeetCon>() != base.transform.root.GetComponent<SteadyBeetCon>())
				{
					lineClear = false;
					break;
				}
			}
		}
		if (lineClear)
		{
			if (myScript.headRot == 2)
			{
				myScript.ReleaseHornUp();
			}
			else
			{
				myScript.ReleaseHornDown();
			}
			SimHornRelease();
		}
		else
		{
			CancelAttackCharge();
		}
		chargingHado = false;
	}

	private void CancelHHado()
	{
		// Stopping the coroutine skips its wait, so the charge is resolved at once rather than
		// dropped.
		StopCoroutine("HHadoFolowthrough");
		FinishHHado();
	}

	public void PrepareToAttack(SteadyBeetCon target)
	{
		if (chargingHado)
		{
			CancelHHado();
		}
		CancelAttackCharge();
		preparingAttack = true;
		myTarget = target;
		// The feeler's mark, not the passed target, picks the move: at or above gives a throw,
		// below a slam, no mark a coin flip.
		if (myFeeler.myMark != null)
		{
			if (myFeeler.myMark.transform.position.y >= base.transform.position.y)
			{
				StartCoroutine(MyThrow());
			}
			else
			{
				StartCoroutine(MySlam());
			}
		}
		else if (Random.Range(0, 2) == 0)
		{
			StartCoroutine(MySlam());
		}
		else
		{
			StartCoroutine(MyThrow());
		}
	}

	public void CancelAttackCharge()
	{
		// With headRot 1 CancelAttack is skipped; the flag and horn input are cleared either way.
		if (myScript.headRot != 1)
		{
			myScript.CancelAttack();
		}
		preparingAttack = false;
		SimHornRelease();
	}
}
