// Powerups: a pickup dropped in a versus level (as fruit and jelly pumps drop them) is taken by the beetle touching
// it; hot blood charges the horn four times as fast until it runs out.
using System;
using System.Collections.Generic;
using UnityEngine;
using StandIn;
using Xunit;

[Collection("engine")]
public class PowerupTests
{
    [Fact]
    public void HotBloodTakenFromAPickupTurnsAShortHoldIntoAnUltraUntilItRunsOut()
    {
        List<string> log = ArenaDrive.StartMatch();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.matchCap = 3;
        SteadyBeetCon p1 = skull.pBrain[0], p2 = skull.pBrain[1];

        GameObject pickup = skull.SpawnPowerup(PowerupScript.PUP_HOTBLOOD, p1.transform.position, Vector2.zero);
        Engine.Run(5);
        Assert.True(pickup == null);
        Assert.Equal(PowerupScript.PUP_HOTBLOOD, p1.currentPup);
        // A second pickup touched while hot blood runs is left where it lies.
        pickup = skull.SpawnPowerup(PowerupScript.PUP_FEATHER, p1.transform.position, Vector2.zero);
        Engine.Run(5);
        Assert.True(pickup != null);
        Assert.Equal(PowerupScript.PUP_HOTBLOOD, p1.currentPup);
        UnityEngine.Object.Destroy(pickup);

        // Up to player 2, then horn up held 0.4 s: without hot blood a quick slam (0.05), with it an ultra (0.4).
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, Math.Sign(p2.transform.position.x - p1.transform.position.x));
        Assert.True(Engine.RunUntil(() => Math.Abs(p2.transform.position.x - p1.transform.position.x) < 1f, 600));
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);
        Engine.Run(10);
        RewiredHost.Press(0, SkullptorScript.ACTION_FIGHT_HORNUP);
        Engine.Run(24);
        RewiredHost.Release(0, SkullptorScript.ACTION_FIGHT_HORNUP);
        Engine.Run(3);
        Assert.Equal(0.6f, p2.healthPercent, 3);

        // Twelve seconds after the pickup it is over, and the charge times are back.
        Assert.True(Engine.RunUntil(() => p1.currentPup == PowerupScript.PUP_NULL, 60 * 12));
        Assert.Equal(0.6f, p1.lV2AttackThresh, 4);
        Assert.Equal(1.2f, p1.lV3AttackThresh, 4);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AForceBombCountsThreeThenDropsABombWhoseBlastHurtsTheBeetlesAround()
    {
        List<string> log = ArenaDrive.StartMatch();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.matchCap = 3;
        SteadyBeetCon p1 = skull.pBrain[0], p2 = skull.pBrain[1];
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, Math.Sign(p2.transform.position.x - p1.transform.position.x));
        Assert.True(Engine.RunUntil(() => Math.Abs(p2.transform.position.x - p1.transform.position.x) < 1f, 600));
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);

        skull.SpawnPowerup(PowerupScript.PUP_FORCEBOMB, p1.transform.position, Vector2.zero);
        Engine.Run(5);
        Assert.Equal(PowerupScript.PUP_FORCEBOMB, p1.currentPup);
        Engine.RunSeconds(2.5f);
        Assert.Null(SetupDrive.Find<TimeBombScript>());
        Assert.True(Engine.RunUntil(() => SetupDrive.Find<TimeBombScript>() != null, 60));
        Assert.Equal(PowerupScript.PUP_NULL, p1.currentPup);
        Assert.True(Engine.RunUntil(() => p2.healthPercent < 1f, 60));
        Assert.True(p1.healthPercent < 1f);
        SetupDrive.NoException(log);
    }
}
