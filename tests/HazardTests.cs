// Hazards: the acid faucet over a factory level drips on a beetle; the acid burns it a while and runs out. Terrain: a
// deep forest level's ground tile breaks under a beetle's strikes and leaves the tile map. The worlds' props: a thorn
// pokes, a falling fruit hits, a spark walks the wire, a launcher's rocket bursts, the wind blows, a mushroom bounces;
// the ghostlands' lightning.
using System;
using System.Collections.Generic;
using UnityEngine;
using StandIn;
using Xunit;

[Collection("engine")]
public class HazardTests
{
    // Moves the running match on to its next level drawn from world, as the world select asks for (or to the world's
    // level of that name), until it starts.
    static void NextLevelIn(int world, string name = null)
    {
        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.currWorld = world;
        skull.MPSetNextLevel();
        int level = name == null ? skull.nextMPScene : Worlds.Named(name);
        skull.NewScene(level);
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() == level && skull.levelStarted, 900));
    }

    [Fact]
    public void AFaucetsAcidDropBurnsTheBeetleBelowUntilTheStatusRunsOut()
    {
        // A versus match, then its next level drawn from the factory world, as the world select asks for.
        List<string> log = ArenaDrive.StartMatch();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        NextLevelIn(SkullptorScript.WORLD_FACTORY);
        Assert.NotNull(SetupDrive.Find<AcidFaucetScript>());
        Assert.Equal(Worlds.PowerupAt, SetupDrive.Find<PowerupScript>().transform.position); // the spawner's first pickup

        // Player 1 walks under the faucet and waits for a drop.
        SteadyBeetCon p1 = skull.pBrain[0];
        int acid = (int)SteadyBeetCon.STATUSSES.acid;
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, -1f);
        Assert.True(Engine.RunUntil(() => p1.transform.position.x <= Worlds.FaucetAt.x + 0.2f, 600));
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);
        Assert.True(Engine.RunUntil(() => p1.statusActive[acid], 600));
        Assert.Equal(0f, p1.currentDamage);

        // Out from under it: the acid ticks 0.03 every half second for 3 to 6 seconds (a later drop stretches it), then stops.
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 1f);
        Engine.Run(40);
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);
        Assert.True(Engine.RunUntil(() => !p1.statusActive[acid], 600));
        float burnt = p1.currentDamage;
        Assert.InRange(burnt, 0.17f, 0.45f);
        Assert.Equal(Math.Round(burnt / 0.03f) * 0.03f, burnt, 4);
        Assert.Equal(1f - burnt, p1.healthPercent, 4);
        Engine.RunSeconds(2f);
        Assert.Equal(burnt, p1.currentDamage);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void UltrasBreakTheDeepForestGroundTileAheadOfTheBeetleOutOfTheTileMap()
    {
        List<string> log = ArenaDrive.StartMatch();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        NextLevelIn(SkullptorScript.WORLD_DEEPFOREST);
        Engine.Run(2);

        // The tile just ahead of player 1, where its strikes reach, in the level's tile map (cells 0..39 for -20..19;
        // the ground row y -5 is row 15).
        SteadyBeetCon p1 = skull.pBrain[0];
        int x = (int)Math.Round(p1.transform.position.x) + p1.theOrienter;
        ColliderMapScript map = skull.levelManager.levelMap;
        Tile cell = map.tileMap[x + 20, 15];
        TerrainScript tile = cell.myObject.GetComponent<TerrainScript>();
        Assert.Equal(3, tile.hitPoints);

        // Ultras (horn down held 1.3 s) on the spot: each costs the tile hit points, until it smashes.
        int strikes = 0;
        while (tile != null && strikes++ < 6)
        {
            int before = tile.hitPoints;
            RewiredHost.Press(0, SkullptorScript.ACTION_FIGHT_HORNDOWN);
            Engine.Run(78);
            RewiredHost.Release(0, SkullptorScript.ACTION_FIGHT_HORNDOWN);
            Engine.Run(60);
            Assert.True(tile == null || tile.hitPoints < before);
        }
        Assert.True(tile == null && strikes > 1);

        // The cell is void and the ground strip is rebuilt in two around the gap.
        Assert.Null(cell.myObject);
        Assert.Equal(Tile.TTYPE_VOID, cell.tileType);
        int ground = 1 << SkullptorScript.LAYER_GROUND;
        Assert.Empty(Physics2D.OverlapPointAll(new Vector2(x, Level.GroundY + 0.1f), ground));
        Assert.NotEmpty(Physics2D.OverlapPointAll(new Vector2(x - 2, Level.GroundY + 0.1f), ground));
        Assert.NotEmpty(Physics2D.OverlapPointAll(new Vector2(x + 2, Level.GroundY + 0.1f), ground));
        Assert.NotSame(map.tileMap[x + 19, 15].groundCollider, map.tileMap[x + 21, 15].groundCollider);
        SetupDrive.NoException(log);
    }

    // Player 1 walks (stick held at dir) until until holds, then lets go.
    static void WalkUntil(SteadyBeetCon p1, float dir, Func<bool> until)
    {
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, dir);
        Assert.True(Engine.RunUntil(until, 900));
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);
    }

    [Fact]
    public void AThornOnBarbPokesTheBeetleThatWalksIntoIt()
    {
        List<string> log = ArenaDrive.StartMatch();
        NextLevelIn(SkullptorScript.WORLD_JUNGLE, "Barb");
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0];
        WalkUntil(p1, 1f, () => p1.currentDamage > 0f);
        Assert.InRange(p1.transform.position.x, Worlds.ThornX - 1f, Worlds.ThornX + 1f);
        Assert.True(Engine.RunUntil(() => p1.GetComponent<Rigidbody2D>().velocity.y > 1f, 30)); // poked up off the thorn
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AFruitFallingOnABeetleHitsItAsAThrowDoes()
    {
        List<string> log = ArenaDrive.StartMatch();
        NextLevelIn(SkullptorScript.WORLD_JUNGLE, "Harvest");
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0];
        FruitScript fruit = null;
        foreach (GameObject go in Engine.AllObjects)
            if (go.GetComponent<FruitScript>() != null && go.transform.position.x == Worlds.FruitAt.x)
                fruit = go.GetComponent<FruitScript>();
        Assert.False(fruit.thrown);

        // Shaken loose three units over player 1: falling counts as thrown.
        fruit.transform.position = p1.transform.position + new Vector3(0f, 3f, 0f);
        Assert.True(Engine.RunUntil(() => p1.currentDamage > 0f, 120));
        Assert.True(fruit.thrown);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void ASparkFromTheGeneratorShocksABeetleStandingOnItsWire()
    {
        List<string> log = ArenaDrive.StartMatch();
        NextLevelIn(SkullptorScript.WORLD_FACTORY, "Tempest");
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0];
        WalkUntil(p1, 1f, () => p1.transform.position.x >= Worlds.GeneratorX - 2.2f);
        int shock = (int)SteadyBeetCon.STATUSSES.shock;
        Assert.True(Engine.RunUntil(() => p1.statusActive[shock], 60 * 12));
        Assert.NotNull(SetupDrive.Find<SparkScript>());
        SetupDrive.NoException(log);
    }

    [Fact]
    public void TheLauncherOnTempestFiresARocketThatBurstsOnTheBeetleInItsWay()
    {
        List<string> log = ArenaDrive.StartMatch();
        NextLevelIn(SkullptorScript.WORLD_FACTORY, "Tempest");
        // The players stand left of the launcher; the nearer is in the rocket's way.
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0], p2 = SkullptorScript.theSkullptor.pBrain[1];
        SteadyBeetCon near = p1.transform.position.x > p2.transform.position.x ? p1 : p2;
        Assert.True(near.transform.position.x < Worlds.LauncherAt.x);

        // Charged by the generator under it, the launcher fires a rocket left over the ground; it bursts on that player.
        HadoScript rocket = null;
        Assert.True(Engine.RunUntil(() => (rocket = SetupDrive.Find<HadoScript>()) != null, 60 * 10));
        Assert.True(rocket.launcherRocket);
        Assert.True(Engine.RunUntil(() => near.currentDamage > 0f, 180));
        Assert.True(rocket == null);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void TheWindOnDownwindBlowsAStandingBeetleAlong()
    {
        List<string> log = ArenaDrive.StartMatch();
        NextLevelIn(SkullptorScript.WORLD_DESERT, "Downwind");
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0];
        float x = p1.transform.position.x;
        Engine.RunSeconds(1f);
        Assert.True(p1.transform.position.x > x + 1f);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AMushroomBouncesABeetleThatLandsOnItsCap()
    {
        List<string> log = ArenaDrive.StartMatch();
        NextLevelIn(SkullptorScript.WORLD_DEEPFOREST, "Mushwood");
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0];

        // Dropped from just over the cap (its top is a unit over the stem's foot): too slow to burst it.
        p1.transform.position = Worlds.MushroomAt + new Vector3(0f, 1.6f, 0f);
        Assert.True(Engine.RunUntil(() => p1.GetComponent<Rigidbody2D>().velocity.y > 20f, 60));
        Assert.NotNull(SetupDrive.Find<MushroomScript>());
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AGhostlandsLevelFlashesLightning()
    {
        List<string> log = ArenaDrive.StartMatch();
        NextLevelIn(SkullptorScript.WORLD_GHOSTLANDS);
        Assert.Null(SetupDrive.Find<LightningScript>());
        Assert.True(Engine.RunUntil(() => SetupDrive.Find<LightningScript>() != null, 60 * 20));
        SetupDrive.NoException(log);
    }
}
