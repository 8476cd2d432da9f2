// Enemies and bosses from the start: the ghostlands' last arena stage, reached through the challenge menus, where the
// roach's builder makes the beetle prefab into the world's boss and starts its no-toxin test: the roach fights, and
// beaten with no player poisoned it earns the achievement; beaten while a second boss stands, it leaves that boss and
// the hunters still hidden counted. (A flapper, a banger and the ladybug boss are fought and
// knocked out in ChallengeTests.)
using System.Collections.Generic;
using StandIn;
using Xunit;

[Collection("engine")]
public class EnemyTests
{
    static SteadyBeetCon ToRoach(out List<string> log)
    {
        log = ChallengeDrive.ToWorldSelect(false);
        ChallengeDrive.EnterWorld(SkullptorScript.WORLD_GHOSTLANDS, "60 0 1 -1", "3 0 1 0");
        ChallengeDrive.EnterStage("60 0 1 -1", "3 0 1 0");
        Assert.Equal(SkullptorScript.SCENE_ARENA_GHOSTLANDS_8, SetupDrive.Scene());
        ChallengeDrive.StartLevel();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        SteadyBeetCon roach = Assert.Single(skull.levelManager.allEnemies);
        Assert.True(roach.cpuBoss && roach.acidStrikes && roach.GetComponent<FlipsterControl>().roachMode);
        Assert.Equal(1, skull.levelManager.bossCount);
        return roach;
    }

    [Fact]
    public void RoachBeatenWithoutAnyPlayerPoisonedEarnsAndSavesTheNoToxAchievement()
    {
        SteadyBeetCon roach = ToRoach(out List<string> log);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        SteadyBeetCon p1 = skull.pBrain[0];
        ChallengeDrive.UltraAt(p1, roach, false);
        Assert.False(p1.statusActive[(int)SteadyBeetCon.STATUSSES.acid]);
        Assert.True(skull.achNoTox);
        // The boss down is the stage cleared.
        Assert.Equal(0, skull.enemyAmount);
        Assert.True(Engine.RunUntil(() => skull.levelEnded, 120));
        SetupDrive.NoException(log);
        Assert.True(ChallengeDrive.Reload().achNoTox);
    }

    [Fact]
    public void ABossDownWhileAnotherStandsLeavesTheHiddenHuntersCounted()
    {
        SteadyBeetCon roach = ToRoach(out List<string> log);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        // A second boss and a hunter lying hidden, counted as their builders count them.
        skull.levelManager.bossCount++;
        skull.levelManager.hiddenHunters++;
        skull.enemyAmount += 2;

        roach.DeathNow(false, true, 1);
        Engine.Run(60);
        Assert.Equal(2, skull.enemyAmount);
        Assert.False(skull.levelEnded);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void RoachRunsAtAStandingPlayerAndItsFlipPoisonsIt()
    {
        SteadyBeetCon roach = ToRoach(out List<string> log);
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0];
        float from = roach.transform.position.x;
        Assert.True(Engine.RunUntil(() => p1.lastAttacker == roach, 600));
        Assert.True(roach.transform.position.x < from - 5f);
        Assert.True(p1.statusActive[(int)SteadyBeetCon.STATUSSES.acid]);
        Assert.True(p1.healthPercent < 1f);
        SetupDrive.NoException(log);
    }
}
