// Bots: a CPU player's beetle driven by BeetBotScript in a versus match, and the hand-over between bot and player
// in a party match.
using System.Collections.Generic;
using StandIn;
using Xunit;

[Collection("engine")]
public class BotTests
{
    [Fact]
    public void ABotWalksUpToAnIdlePlayerAndKnocksThemOut()
    {
        Engine.Seed(5);
        List<string> log = ArenaDrive.StartMatch(2, 1);
        SkullptorScript skull = SkullptorScript.theSkullptor;
        SteadyBeetCon p1 = skull.pBrain[0], bot = skull.pBrain[1];
        Assert.True(bot.beetBot && bot.GetComponent<BeetBotScript>() != null && bot.GetComponent<PlayerInputScript>() == null);
        Assert.NotNull(bot.GetComponentInChildren<BeetBotSensorScript>().myBotScript);

        Assert.True(Engine.RunUntil(() => skull.matchScore[2] == 1, 60 * 60));
        Assert.Equal(2, p1.lastAttacker.playerNumber);
        SetupDrive.NoException(log);
    }

    [Fact]
    public void InAPartyAPressTakesTheBeetleFromItsBotAndIdlingHandsItBack()
    {
        // The main menu's first option, confirmed by player 1: a party of four, players 2 to 4 bots.
        Engine.Seed(5);
        List<string> log = SetupDrive.BootToMenu();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        RewiredHost.ConnectJoystick("pad 1");
        RewiredHost.ConnectJoystick("pad 2");
        Engine.Run(40);
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM);
        SetupDrive.ThroughCountdown();
        Assert.Equal(SkullptorScript.MATCHTYPE_PARTY, skull.matchType);
        SteadyBeetCon p2 = skull.pBrain[1];
        Assert.True(p2.beetBot && !p2.GetComponent<PlayerInputScript>().enabled && !skull.pHuman[1]);

        // Player 2 presses a button: the bot and its sensor go, the player's input drives the beetle.
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_HORNUP, 1);
        Engine.Run(1);
        Assert.True(skull.pHuman[1] && p2.partyActive && !p2.beetBot && p2.GetComponent<PlayerInputScript>().enabled);
        Assert.Null(p2.GetComponent<BeetBotScript>());
        Assert.Null(p2.GetComponentInChildren<BeetBotSensorScript>());

        // Thirty seconds without input and a bot has player 2's beetle again.
        Assert.True(Engine.RunUntil(() => !skull.pHuman[1] && skull.pBrain[1] != null && skull.pBrain[1].GetComponent<BeetBotScript>() != null, 60 * 45));
        Assert.False(skull.pBrain[1].GetComponent<PlayerInputScript>().enabled);
        SetupDrive.NoException(log);
    }
}
