// The arena match: a versus level from the start, two players fighting through input, a KO, the winner and the
// end options; and the beetle's own rules for taking a hit, dying and coming back.
using System;
using System.Collections.Generic;
using UnityEngine;
using StandIn;
using Xunit;

// Boot and a running versus level, for the arena match, bots, powerups, hazards and enemy tests.
static class ArenaDrive
{
    // Boots to the main menu and sets up a versus match as the player select and the rules do: slots 1 to players
    // active in fighters 0, 1, ..., the first humans of them human with a pad each (the rest bots), kill count to
    // one KO, one game to win. Then loads a jungle level the way the world select does, closes the control list
    // with a press, and runs until the countdown is over (levelStarted): the beetles are skull.pBrain[0..].
    public static List<string> StartMatch(int players = 2, int humans = 2)
    {
        List<string> log = SetupDrive.BootToMenu();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Engine.Run(5); // the main menu's Start clears the player slots
        for (int i = 0; i < players; i++)
        {
            skull.pActive[i] = true;
            skull.pHuman[i] = i < humans;
            skull.pColor[i] = i;
            if (i < humans)
                RewiredHost.ConnectJoystick("pad " + (i + 1));
        }
        skull.RecalcActivePlayers();
        skull.partyMode = false;
        skull.matchType = skull.mpMatchtype = SkullptorScript.MATCHTYPE_KILLCOUNT;
        skull.matchCap = skull.mpMatchCap = 1;
        skull.mpGameCap = 1;
        skull.AddMPLevels();
        skull.currWorld = SkullptorScript.WORLD_JUNGLE;
        skull.MPSetNextLevel();
        skull.NewScene(skull.nextMPScene);
        // The first match shows the control list, which waits for any button.
        Assert.True(Engine.RunUntil(() => skull.controlListIsUp, 600));
        Engine.Run(30);
        RewiredHost.Press(0, SkullptorScript.ACTION_MENU_CONFIRM);
        Engine.Run(2);
        RewiredHost.Release(0, SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => skull.levelStarted, 600));
        return log;
    }
}

[Collection("engine")]
public class ArenaMatchTests
{
    // Player 1 walks up to player 2 through the stick, then strikes with a horn held for frames frames.
    static void WalkUpAndStrike(SteadyBeetCon p1, SteadyBeetCon p2, int horn, int frames)
    {
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, Math.Sign(p2.transform.position.x - p1.transform.position.x));
        Assert.True(Engine.RunUntil(() => Math.Abs(p2.transform.position.x - p1.transform.position.x) < 1f, 600));
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);
        Engine.Run(10);
        RewiredHost.Press(0, horn);
        Engine.Run(frames);
        RewiredHost.Release(0, horn);
        Engine.Run(3);
    }

    [Fact]
    public void AnUltraThrowsTheOtherPlayerOutAndTheMatchEndsWithTheWinnersEndOptions()
    {
        List<string> log = ArenaDrive.StartMatch();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        SteadyBeetCon p1 = skull.pBrain[0], p2 = skull.pBrain[1];
        Engine.Run(2); // the first physics step after the countdown finds the ground under the feet
        Assert.True(p1.feetOnGround && p2.feetOnGround && p1.GetComponent<PlayerInputScript>().enabled);

        // Horn down held 1.3 s: an ultra launch (0.4 damage) that throws player 2 into the top barrier.
        WalkUpAndStrike(p1, p2, SkullptorScript.ACTION_FIGHT_HORNDOWN, 78);
        Assert.Equal(0.6f, p2.healthPercent, 3);
        Assert.Same(p1, p2.lastAttacker);
        Assert.True(Engine.RunUntil(() => p2 == null, 300));
        Assert.Equal(1, skull.matchScore[1]);

        // One KO is the kill cap: the winner's point, the score board, then the jungle's champion scene.
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() == SkullptorScript.SCENE_MP_SCORE, 600));
        Assert.Equal(1, skull.playerScore[1]);
        // A pad press after the board's first half second skips its 4.5 s wait.
        Engine.Run(40);
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() == SkullptorScript.SCENE_CHAMP_PAINFOREST, 120));
        Assert.True(skull.pWinner[0] && skull.champScreen);

        // The winner's press opens the end options: rematch, world, rules, fighters, quit.
        Assert.True(Engine.RunUntil(() => skull.levelStarted, 600));
        RewiredHost.Press(0, SkullptorScript.ACTION_MENU_CONFIRM);
        Engine.Run(3);
        RewiredHost.Release(0, SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => skull.gamePaused, 60));
        Assert.Equal(new[] { 7, 1, 2, 3, 4 }, skull.pauseButtons);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AQuickSlamHurtsAndKnocksTheOtherBeetleForwardAndDown()
    {
        List<string> log = ArenaDrive.StartMatch();
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0], p2 = SkullptorScript.theSkullptor.pBrain[1];

        WalkUpAndStrike(p1, p2, SkullptorScript.ACTION_FIGHT_HORNUP, 2);
        Assert.Equal(0.95f, p2.healthPercent, 3);
        Assert.Same(p1, p2.lastAttacker);
        Assert.False(p2.inControl);
        Engine.Run(5); // the hit stop, then the throw along the slam: the way player 1 faces, and down into the ground
        Assert.Equal(p1.theOrienter, Math.Sign(p2.myBody.velocity.x));
        Assert.Equal(Level.StandY, p2.transform.position.y, 2);
        Assert.True(Engine.RunUntil(() => p2.inControl, 120));
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AQuickturnInADashLeavesAnAfterimageThatStrikesTheOtherBeetleAndFades()
    {
        List<string> log = ArenaDrive.StartMatch();
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0], p2 = SkullptorScript.theSkullptor.pBrain[1];
        p2.transform.position = p1.transform.position + new Vector3(4f * p1.theOrienter, 0f, 0f);
        Engine.Run(5);
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_QUICKTURN); // standing: it only turns
        Assert.Null(SetupDrive.Find<WhiplashScript>());
        Engine.Run(10);

        // A rush toward player 2, turned at once: the beetle goes back, its afterimage on into player 2.
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, Math.Sign(p2.transform.position.x - p1.transform.position.x));
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_WING);
        RewiredHost.SetAxis(0, SkullptorScript.ACTION_FIGHT_BODYHORZ, 0f);
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_QUICKTURN);
        WhiplashScript image = SetupDrive.Find<WhiplashScript>();
        Assert.Same(p1, image.creator);
        Assert.True(Engine.RunUntil(() => p2.healthPercent < 1f, 30));
        Assert.Same(p1, p2.lastAttacker);
        Engine.RunSeconds(0.5f);
        Assert.True(image == null);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AFlapLiftsTheBeetleAndWithTheWingsShutItFallsBackAndLands()
    {
        List<string> log = ArenaDrive.StartMatch();
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0];
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_WING);
        Engine.Run(30);
        Assert.True(p1.isFlying && !p1.feetOnGround && p1.transform.position.y > Level.StandY + 0.4f);
        float spent = p1.wingEnergy;

        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_CANCELFLIGHT);
        Assert.True(Engine.RunUntil(() => p1.feetOnGround && p1.currentStance == SteadyBeetCon.STANCE_STANDING, 120));
        Engine.Run(30);
        Assert.Equal(Level.StandY, p1.transform.position.y, 2);
        Assert.True(p1.wingEnergy > spent);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void TwoHitsInOneFrameShowTheFlinch()
    {
        List<string> log = ArenaDrive.StartMatch();
        SteadyBeetCon p1 = SkullptorScript.theSkullptor.pBrain[0], p2 = SkullptorScript.theSkullptor.pBrain[1];
        Engine.Run(10);
        SpriteRenderer look = p2.GetComponent<SpriteRenderer>();
        Sprite standing = look.sprite;
        // Two quick strikes land in the same physics step.
        p2.ApplyAttack(1, 0, 1f, 0f, Vector2.right, p1, true);
        p2.ApplyAttack(1, 0, 1f, 0f, Vector2.right, p1, true);
        Engine.Run(1);
        Assert.NotSame(standing, look.sprite);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AStrikeHitsTheBeetleAheadAndNotTheOneBehind()
    {
        List<string> log = ArenaDrive.StartMatch(3, 3);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        SteadyBeetCon p1 = skull.pBrain[0], ahead = skull.pBrain[1], behind = skull.pBrain[2];
        Vector3 at = p1.transform.position;
        ahead.transform.position = at + new Vector3(p1.theOrienter, 0f, 0f);
        behind.transform.position = at - new Vector3(p1.theOrienter, 0f, 0f);
        Engine.Run(5);

        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_HORNUP);
        Engine.Run(10);
        Assert.Equal(0.95f, ahead.healthPercent, 3);
        Assert.Equal(1f, behind.healthPercent);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void ABeetleOutOfHealthStruckHardIntoTheGroundDiesOfTheImpactForItsAttacker()
    {
        List<string> log = ArenaDrive.StartMatch();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        SteadyBeetCon p1 = skull.pBrain[0], p2 = skull.pBrain[1];
        p2.currentDamage = 1f;
        p2.UpdateHealthAmount(false, false);
        Assert.True(p2.squishable);
        p2.transform.position += new Vector3(0f, 3f, 0f);
        Engine.Run(2);

        // A charged strike straight down: the body meets the ground over its deadly speed.
        p2.ApplyAttack(0, 1, 1f, 0f, Vector2.down, p1, true);
        Assert.True(Engine.RunUntil(() => p2 == null, 120));
        Assert.Equal(1, skull.statImpactDeaths);
        Assert.Equal(1, skull.matchScore[1]);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AScoredDeathCreditsTheLastAttackerAndThePlayerComesBackShielded()
    {
        List<string> log = ArenaDrive.StartMatch();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.matchCap = 3;
        SteadyBeetCon p1 = skull.pBrain[0], p2 = skull.pBrain[1];
        WalkUpAndStrike(p1, p2, SkullptorScript.ACTION_FIGHT_HORNUP, 2);

        p2.DeathNow(true, true, 1); // as thorns kill
        Assert.Equal(1, skull.matchScore[1]);
        Assert.Null(skull.pBrain[1]);
        Assert.True(Engine.RunUntil(() => skull.pBrain[1] != null, 300));
        SteadyBeetCon back = skull.pBrain[1];
        Assert.False(back.amDead || skull.pDead[1]);
        Assert.Equal(1f, back.healthPercent);

        // Shielded for two seconds: a hit does nothing; after it, the same hit lands.
        back.ApplyAttack(1, 0, 1f, 0f, Vector2.right, p1, false);
        Assert.Equal(1f, back.healthPercent);
        Engine.RunSeconds(2.5f);
        back.ApplyAttack(1, 0, 1f, 0f, Vector2.right, p1, false);
        Assert.Equal(0.95f, back.healthPercent, 3);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void TheRulesToughnessDecidesWhatAHitDoes()
    {
        List<string> log = ArenaDrive.StartMatch();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        SteadyBeetCon p1 = skull.pBrain[0], p2 = skull.pBrain[1];
        skull.mpToughness = SkullptorScript.TOUGH_NODAM;
        p2.ApplyAttack(1, 1, 1f, 0f, Vector2.right, p1, true);
        Assert.Equal(1f, p2.healthPercent);
        Assert.True(Engine.RunUntil(() => p2.inControl, 120));

        skull.mpToughness = SkullptorScript.TOUGH_ONEHIT;
        p2.ApplyAttack(1, 0, 1f, 0f, Vector2.right, p1, true);
        Assert.True(p2.amDead);
        Assert.Equal(1, skull.matchScore[1]);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void APlayerComesBackEvenWhenEverySpawnPointIsCrowded()
    {
        List<string> log = ArenaDrive.StartMatch(4, 4);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        // Three beetles between the spawn points (-6, -2, 2, 6) put one in each point's check area, and one point is
        // left unused (as after three comebacks): the fourth player dies and still comes back.
        for (int i = 0; i < 3; i++)
            skull.pBrain[i].transform.position = new Vector3(-4f + 4f * i, -4.25f, 0f);
        skull.unusedSpawnPoints.RemoveRange(1, 3);
        skull.pBrain[3].DeathNow(false, true, 1);
        Assert.True(Engine.RunUntil(() => skull.pBrain[3] != null, 300));
        SetupDrive.NoException(log);
    }
}
