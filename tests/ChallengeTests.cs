// Challenge modes from the main menu: player select (scene 13), mode and difficulty (105), world select (33), the
// arena's stage select (106) and a stage cleared of its enemy (its time kept, the world's fighter unlocked), and the
// frenzy level (its kills kept as the record when the team falls).
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

// Boot and menus into the ghostlands' challenge levels, for the challenge and enemy tests.
static class ChallengeDrive
{
    // Boots to the main menu, takes single player (one down from party), player 1 picks the fighter under the cursor,
    // picks the arena (or, one push of the stick across, the frenzy) at normal difficulty and the ghostlands in the
    // world select (one push left from the jungle).
    public static List<string> ToGhostlands(bool frenzy)
    {
        List<string> log = SetupDrive.BootToMenu();
        Engine.Seed(1); // the enemies' choices (Random) the same whatever ran before
        SetupDrive.Feed("40 0 Move Vertical -1", "1 0 Move Vertical 0", "10 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_CHALLENGE_1, SetupDrive.Scene());
        SetupDrive.Feed("0 0 Jump press", "2 0 Jump release", "30 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_CHALLENGE_2, SetupDrive.Scene());
        if (frenzy)
            SetupDrive.Feed("60 0 1 1", "3 0 1 0");
        SetupDrive.Feed("60 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_CHALLENGE_3, SetupDrive.Scene());
        RewiredHost.ConnectJoystick("pad 1");
        SetupDrive.Feed("60 0 1 -1", "3 0 1 0", "20 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.WORLD_GHOSTLANDS, SkullptorScript.theSkullptor.currWorld);
        return log;
    }

    // From the stage select: to the last stage (one push down wraps round) or the first, and in.
    public static void EnterStage(bool last)
    {
        Assert.Equal(SkullptorScript.SCENE_ARENA_LEVEL_SELECT, SetupDrive.Scene());
        if (last)
            SetupDrive.Feed("60 0 1 -1", "3 0 1 0");
        SetupDrive.Feed("40 0 Jump press", "2 0 Jump release");
    }

    // The first level of a boot shows the control list, which waits for a button; then the countdown runs.
    public static void StartLevel()
    {
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Assert.True(Engine.RunUntil(() => skull.controlListIsUp, 600));
        Engine.Run(30);
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => skull.levelStarted, 600));
    }

    // Player 1 charges a horn-down strike so that the ultra is ready (1.2-1.4 s) as the enemy comes into reach (walking
    // in, or player 1 walking up to it), and lets go: the enemy is launched into the death barrier. An enemy that comes
    // in too fast for a full charge is met backing off, facing it, while the charge runs.
    public static void UltraAt(SteadyBeetCon p1, SteadyBeetCon enemy, bool walk)
    {
        Func<float> dist = () => Mathf.Abs(enemy.transform.position.x - p1.transform.position.x);
        float toward = enemy.transform.position.x > p1.transform.position.x ? 1f : -1f;
        if (walk)
            RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, toward);
        float start = dist();
        Assert.True(Engine.RunUntil(() => start - dist() > 3f, 600));
        float from = dist();
        Engine.Run(10);
        float speed = (from - dist()) / 10f;
        Assert.True(Engine.RunUntil(() => dist() - 1.6f <= speed * 81f, 900));
        RewiredHost.Press(0, SkullptorScript.ACTION_FIGHT_HORNDOWN);
        int charged = 0;
        Assert.True(Engine.RunUntil(() =>
        {
            if (!walk)
                RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, (dist() - 1.6f) / speed < 78 - charged++ ? -toward : 0f);
            return dist() < 1.7f;
        }, 90));
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);
        Assert.Equal(2, p1.attackChargeLevel);
        RewiredHost.Release(0, SkullptorScript.ACTION_FIGHT_HORNDOWN);
        Assert.True(Engine.RunUntil(() => enemy == null, 300));
    }

    // Boots again on the same data folder: what the save file holds.
    public static SkullptorScript Reload()
    {
        Program.Boot(Engine.DataPath);
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() == SkullptorScript.SCENE_MAIN, 600));
        return SkullptorScript.theSkullptor;
    }
}

[Collection("engine")]
public class ChallengeTests
{
    [Fact]
    public void ArenaStageClearedOfItsEnemyKeepsTheTimeAndUnlocksTheWorldsFighter()
    {
        List<string> log = ChallengeDrive.ToGhostlands(false);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Assert.Equal(SkullptorScript.MATCHTYPE_ARENA, skull.matchType);
        // The other seven ghostlands stages were cleared before, alone.
        for (int stage = 1; stage < 8; stage++)
            skull.arenaTimesNormal[SkullptorScript.WORLD_GHOSTLANDS][0][stage][0] = 50f;
        ChallengeDrive.EnterStage(false);
        Assert.Equal(SkullptorScript.SCENE_ARENA_GHOSTLANDS_1, SetupDrive.Scene());
        ChallengeDrive.StartLevel();

        SteadyBeetCon enemy = Assert.Single(skull.levelManager.allEnemies);
        Assert.NotNull(enemy.GetComponent<FlipsterControl>());
        Assert.Equal(1, skull.enemyAmount);
        ChallengeDrive.UltraAt(skull.pBrain[0], enemy, false);
        Assert.Equal(0, skull.enemyAmount);

        // Cleared: the time goes in first, the stage's tab shows it, the world is cleared and its fighter announced.
        Assert.True(Engine.RunUntil(() => skull.ulScreenUp, 120));
        float time = skull.arenaTimesNormal[SkullptorScript.WORLD_GHOSTLANDS][0][0][0];
        Assert.InRange(time, 1f, 20f);
        Assert.Equal(skull.challengeTeam, skull.arenaPlayersNormal[SkullptorScript.WORLD_GHOSTLANDS][0][0][0]);
        Assert.True(skull.arenaClears[SkullptorScript.WORLD_GHOSTLANDS]);
        Assert.True(skull.charUnlocks[8]);
        Engine.Run(5);
        Assert.Equal(UnlockPopupScript.UL_ROACH, skull.unlockNotificator.GetComponent<UnlockPopupScript>().unlockKey);
        // A button closes the announcement; the progress pause follows.
        Engine.Run(100);
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => skull.gamePaused, 120));
        Assert.True(skull.highscoreTabActive);
        SetupDrive.NoException(log);

        SkullptorScript saved = ChallengeDrive.Reload();
        Assert.Equal(time, saved.arenaTimesNormal[SkullptorScript.WORLD_GHOSTLANDS][0][0][0]);
        Assert.True(saved.charUnlocks[8]);
    }

    [Fact]
    public void FrenzyCountsTheKillsAndKeepsThemWhenTheTeamFalls()
    {
        List<string> log = ChallengeDrive.ToGhostlands(true);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Assert.Equal(SkullptorScript.MATCHTYPE_FRENZY, skull.matchType);
        Assert.Equal(SkullptorScript.SCENE_ENDURANCE_GHOSTLANDS, SetupDrive.Scene());
        ChallengeDrive.StartLevel();

        // The spawn point sends in an enemy through its builder; player 1 knocks it out.
        Assert.True(Engine.RunUntil(() => skull.levelManager.allEnemies.Count > 0, 600));
        SteadyBeetCon enemy = skull.levelManager.allEnemies[0];
        ChallengeDrive.UltraAt(skull.pBrain[0], enemy, true);
        Assert.Equal(1, skull.matchScore[1]);

        // Player 1 flies off the top of the arena: the team is down, the kills are the record.
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_WING);
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYVERT, 1f);
        Assert.True(Engine.RunUntil(() => skull.livingPlayers == 0, 900));
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYVERT, 0f);
        Assert.True(Engine.RunUntil(() => skull.gamePaused, 300));
        Assert.Equal(1, skull.levelManager.finalEnduranceScore);
        Assert.Equal(1, skull.enduranceKillsNormal[SkullptorScript.WORLD_GHOSTLANDS][0][0]);
        SetupDrive.NoException(log);
        Assert.Equal(1, ChallengeDrive.Reload().enduranceKillsNormal[SkullptorScript.WORLD_GHOSTLANDS][0][0]);
    }
}
