// Challenge modes from the main menu: player select (scene 13), mode and difficulty (105), world select (33) with a
// locked world refused, the arena's stage select (106), a stage cleared of its enemy (its time kept, the next stage
// loaded, its flyer come in over the ground), a flapper and the sky's gem striking an idle player from the air, the
// world's boss stage won (the world's fighter unlocked; at the end of an ultra run, the world's ultra clear), and the
// frenzy level (a walker sent in on the ground and a flyer in the air, its bomb rain once the crystal runs out, its
// kills kept as the record when the team falls).
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

// Boot and menus into a world's challenge levels, for the challenge and enemy tests.
static class ChallengeDrive
{
    // Boots to the main menu, takes single player (one down from party), player 1 picks the fighter under the cursor
    // and the arena (or, one push of the stick across, the frenzy) at normal difficulty (or, a row down and a push
    // across, ultra): the world select, on the jungle.
    public static List<string> ToWorldSelect(bool frenzy, bool ultra = false)
    {
        List<string> log = SetupDrive.BootToMenu();
        Engine.Seed(1); // the enemies' choices (Random) the same whatever ran before
        SetupDrive.Feed("40 0 Move Vertical -1", "1 0 Move Vertical 0", "10 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_CHALLENGE_1, SetupDrive.Scene());
        SetupDrive.Feed("0 0 Jump press", "2 0 Jump release", "30 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_CHALLENGE_2, SetupDrive.Scene());
        if (frenzy)
            SetupDrive.Feed("60 0 1 1", "3 0 1 0");
        if (ultra)
            SetupDrive.Feed("60 0 2 -1", "3 0 2 0", "20 0 1 1", "3 0 1 0");
        SetupDrive.Feed("60 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_CHALLENGE_3, SetupDrive.Scene());
        RewiredHost.ConnectJoystick("pad 1");
        return log;
    }

    // From the world select, the cursor moved by the given input lines (one push left from the jungle is the
    // ghostlands): into world.
    public static void EnterWorld(int world, params string[] moves)
    {
        SetupDrive.Feed(moves);
        SetupDrive.Feed("60 0 Jump press", "2 0 Jump release");
        Assert.Equal(world, SkullptorScript.theSkullptor.currWorld);
    }

    // From the stage select, the cursor moved by the given input lines (one push up is the next stage, one push down
    // wraps round to the last): in.
    public static void EnterStage(params string[] moves)
    {
        Assert.Equal(SkullptorScript.SCENE_ARENA_LEVEL_SELECT, SetupDrive.Scene());
        SetupDrive.Feed(moves);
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
    // in too fast for a full charge is met backing off, facing it, while the charge runs; one that stops short of that,
    // poised to strike, is struck once the ultra is ready.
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
            return dist() < 1.7f || (p1.attackChargeLevel == 2 && dist() < 1.9f);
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
    public void JungleStageClearedOfItsEnemyKeepsTheTimeAndLoadsTheNext()
    {
        List<string> log = ChallengeDrive.ToWorldSelect(false);
        ChallengeDrive.EnterWorld(SkullptorScript.WORLD_JUNGLE);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        ChallengeDrive.EnterStage("60 0 1 1", "3 0 1 0", "20 0 1 1", "3 0 1 0", "20 0 1 1", "3 0 1 0", "20 0 1 1", "3 0 1 0");
        Assert.Equal(SkullptorScript.SCENE_ARENA_JUNGLE_5, SetupDrive.Scene());
        ChallengeDrive.StartLevel();

        SteadyBeetCon enemy = Assert.Single(skull.levelManager.allEnemies);
        Assert.NotNull(enemy.GetComponent<FlipsterControl>());
        ChallengeDrive.UltraAt(skull.pBrain[0], enemy, false);

        // Cleared: the time goes in, and the progress pause's first choice is the next stage, with its own enemy, a
        // flyer come in over the ground.
        Assert.True(Engine.RunUntil(() => skull.gamePaused, 300));
        Assert.InRange(skull.arenaTimesNormal[SkullptorScript.WORLD_JUNGLE][0][4][0], 1f, 20f);
        Engine.Run(100);
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() == SkullptorScript.SCENE_ARENA_JUNGLE_6 && skull.levelStarted, 600));
        Assert.NotNull(Assert.Single(skull.levelManager.allEnemies).GetComponent<DragonControl>());
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AFlapperComesInFlyingAndStrikesAnIdlePlayerFromTheAir()
    {
        List<string> log = ChallengeDrive.ToWorldSelect(false);
        ChallengeDrive.EnterWorld(SkullptorScript.WORLD_JUNGLE);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        ChallengeDrive.EnterStage("60 0 1 1", "3 0 1 0");
        Assert.Equal(SkullptorScript.SCENE_ARENA_JUNGLE_2, SetupDrive.Scene());
        ChallengeDrive.StartLevel();

        SteadyBeetCon flapper = Assert.Single(skull.levelManager.allEnemies);
        Assert.NotNull(flapper.GetComponent<FlapperControl>());
        SteadyBeetCon p1 = skull.pBrain[0];
        Assert.True(Engine.RunUntil(() => p1.lastAttacker == flapper, 60 * 15));
        Assert.True(p1.healthPercent < 1f);
        Assert.True(flapper.isFlying);
        SetupDrive.NoException(log);
    }

    // The gem, the sky's boss, flies at five times a flapper's speed, but its wings lift it no faster: the slight
    // climb it holds while it charges leaves its comet on the player it saw below.
    [Fact]
    public void TheGemComesInFlyingAndItsCometStrikesAnIdlePlayer()
    {
        List<string> log = ChallengeDrive.ToWorldSelect(false);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.worldUnlocks[SkullptorScript.WORLD_SKY] = true;
        ChallengeDrive.EnterWorld(SkullptorScript.WORLD_SKY, "60 0 2 1", "3 0 2 0");
        ChallengeDrive.EnterStage("60 0 1 -1", "3 0 1 0");
        Assert.Equal(SkullptorScript.SCENE_ARENA_SKY_8, SetupDrive.Scene());
        ChallengeDrive.StartLevel();

        SteadyBeetCon gem = Assert.Single(skull.levelManager.allEnemies);
        Assert.True(gem.GetComponent<FlapperControl>().gemMode);
        SteadyBeetCon p1 = skull.pBrain[0];
        Assert.True(Engine.RunUntil(() => p1.lastAttacker == gem, 60 * 15));
        Assert.Equal(SteadyBeetCon.STANCE_COMET, gem.currentStance);
        Assert.True(p1.healthPercent < 1f);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void JungleBossStageWonUnlocksTheLadybug()
    {
        List<string> log = ChallengeDrive.ToWorldSelect(false);
        ChallengeDrive.EnterWorld(SkullptorScript.WORLD_JUNGLE);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        // The other seven jungle stages were cleared before, alone.
        for (int stage = 0; stage < 7; stage++)
            skull.arenaTimesNormal[SkullptorScript.WORLD_JUNGLE][0][stage][0] = 50f;
        ChallengeDrive.EnterStage("60 0 1 -1", "3 0 1 0");
        Assert.Equal(SkullptorScript.SCENE_ARENA_JUNGLE_8, SetupDrive.Scene());
        ChallengeDrive.StartLevel();

        SteadyBeetCon ladybug = Assert.Single(skull.levelManager.allEnemies);
        Assert.True(ladybug.cpuBoss && ladybug.character == 5 && ladybug.GetComponent<BoomerControl>().ladybugMode);
        // Worn down to no health (until then a launch only shakes the throw-resistant ladybug), it falls to an ultra.
        ladybug.currentDamage = 1f;
        ladybug.UpdateHealthAmount(false, false);
        ChallengeDrive.UltraAt(skull.pBrain[0], ladybug, false);

        // The jungle is cleared and the ladybug, the fighter it gives, announced.
        Assert.True(Engine.RunUntil(() => skull.ulScreenUp, 120));
        Assert.True(skull.arenaClears[SkullptorScript.WORLD_JUNGLE] && skull.charUnlocks[5]);
        Engine.Run(5);
        Assert.Equal(UnlockPopupScript.UL_LADYBUG, skull.unlockNotificator.GetComponent<UnlockPopupScript>().unlockKey);
        SetupDrive.NoException(log);
        Assert.True(ChallengeDrive.Reload().charUnlocks[5]);
    }

    [Fact]
    public void AnUltraRunWonInAWorldClearedBeforeMarksItsUltraClear()
    {
        List<string> log = ChallengeDrive.ToWorldSelect(false, true);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.arenaClears[SkullptorScript.WORLD_JUNGLE] = true;
        // An ultra run starts on the world's first stage; its first seven are taken as won, on to the last.
        ChallengeDrive.EnterWorld(SkullptorScript.WORLD_JUNGLE);
        Assert.True(skull.ultraMode);
        Assert.Equal(SkullptorScript.SCENE_ARENA_JUNGLE_1, SetupDrive.Scene());
        ChallengeDrive.StartLevel();
        skull.NewScene(SkullptorScript.SCENE_ARENA_JUNGLE_8);
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() == SkullptorScript.SCENE_ARENA_JUNGLE_8 && skull.levelStarted, 600));

        SteadyBeetCon ladybug = Assert.Single(skull.levelManager.allEnemies);
        ladybug.currentDamage = 1f;
        ladybug.UpdateHealthAmount(false, false);
        ChallengeDrive.UltraAt(skull.pBrain[0], ladybug, false);
        Assert.True(Engine.RunUntil(() => skull.levelEnded, 120));
        Assert.True(skull.arenaClearsUltra[SkullptorScript.WORLD_JUNGLE]);
        SetupDrive.NoException(log);
    }

    // The kinds of enemy that come in flying: their controls.
    static bool Flies(SteadyBeetCon enemy)
    {
        return enemy.GetComponent<FlapperControl>() != null || enemy.GetComponent<RoamerControl>() != null
            || enemy.GetComponent<DragonControl>() != null || enemy.GetComponent<HunterControl>() != null;
    }

    [Fact]
    public void FrenzySendsInKindsOfEnemyAndItsBombRainEndsTheRunWithTheKillsKept()
    {
        List<string> log = ChallengeDrive.ToWorldSelect(true);
        Engine.Seed(1); // the spawn points' picks from here
        ChallengeDrive.EnterWorld(SkullptorScript.WORLD_JUNGLE);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Assert.Equal(SkullptorScript.SCENE_ENDURANCE_JUNGLE, SetupDrive.Scene());
        ChallengeDrive.StartLevel();

        // Each spawn point sends in an enemy through its builder, a walker on the ground and a flyer in the air; player
        // 1 knocks the walker out.
        var points = new List<EnduranceSpawnpointScript>();
        foreach (GameObject go in Engine.AllObjects)
            if (go.GetComponent<EnduranceSpawnpointScript>() != null)
                points.Add(go.GetComponent<EnduranceSpawnpointScript>());
        points.Sort((a, b) => a.transform.position.y.CompareTo(b.transform.position.y));
        Assert.True(Engine.RunUntil(() => points[0].currentSpawns.Count > 0 && points[1].currentSpawns.Count > 0, 600));
        SteadyBeetCon enemy = points[0].currentSpawns[0].GetComponent<SteadyBeetCon>(), flyer = points[1].currentSpawns[0].GetComponent<SteadyBeetCon>();
        Assert.False(Flies(enemy));
        Assert.True(Flies(flyer));
        ChallengeDrive.UltraAt(skull.pBrain[0], enemy, true);
        Assert.Equal(1, skull.matchScore[1]);

        // The crystal, left alone, runs out (its decay hurried, before the flyer can knock the player out) and bombs
        // rain on the team until it falls; the kills are the record.
        skull.levelManager.crystalDecayRate = 5f;
        Assert.True(Engine.RunUntil(() => skull.gamePaused, 60 * 40));
        Assert.True(skull.levelManager.apocTriggered);
        Assert.Equal(1, skull.enduranceKillsNormal[SkullptorScript.WORLD_JUNGLE][0][0]);
        // The team goes into the record's own row: a row that was the team itself would be written over when a later
        // record shifts through it, and every record holding it with it.
        int[] row = skull.endurancePlayersNormal[SkullptorScript.WORLD_JUNGLE][0][0];
        Assert.Equal(skull.challengeTeam, row);
        Assert.NotSame(skull.challengeTeam, row);
        SetupDrive.NoException(log);
        Assert.Equal(1, ChallengeDrive.Reload().enduranceKillsNormal[SkullptorScript.WORLD_JUNGLE][0][0]);
    }

    [Fact]
    public void LockedWorldIsRefusedAndTheWorldSelectStillAnswers()
    {
        List<string> log = ChallengeDrive.ToWorldSelect(false);
        // One push up from the jungle wraps round to the sky, locked on a fresh save: confirming it stays here.
        Assert.False(SkullptorScript.theSkullptor.worldUnlocks[SkullptorScript.WORLD_SKY]);
        SetupDrive.Feed("60 0 2 1", "3 0 2 0", "20 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_CHALLENGE_3, SetupDrive.Scene());
        // The cursor still moves, back down to the jungle, which is entered.
        ChallengeDrive.EnterWorld(SkullptorScript.WORLD_JUNGLE, "60 0 2 -1", "3 0 2 0");
        Assert.Equal(SkullptorScript.SCENE_ARENA_LEVEL_SELECT, SetupDrive.Scene());
        SetupDrive.NoException(log);
    }
}
