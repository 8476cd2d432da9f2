/*
 * Tutorial boss bot that sets replaceable to false, lowers both attack thresholds by 0.2 and
 * raises playerSpeed by 20%. From 20 seconds on, every 10 seconds it spawns a random enemy through
 * tutScri and calls NonAttackDamage with -0.1.
 */
using UnityEngine;

public class SenseiTutorialBossScript : BeetBotScript
{
    public TutorialScript tutScri;

	public override void AwakeTasks()
	{
		replaceable = false;
		GetComponent<SteadyBeetCon> ().lV2AttackThresh -= 0.2f;
		GetComponent<SteadyBeetCon> ().lV3AttackThresh -= 0.2f;

		GetComponent<SteadyBeetCon> ().playerSpeed *= 1.2f;
	}

    private void Start()
    {
        InvokeRepeating("SpawnMinion", 20, 10);
    }

    void SpawnMinion()
    {
        tutScri.SpawnEnemyRandom();
        GetComponent<SteadyBeetCon>().NonAttackDamage(-0.1f);
    }
}
