// Controllers: pads connecting and leaving hand the keyboard to the first player without a pad; players join
// and drop on the player select.
using System.Collections.Generic;
using Rewired;
using StandIn;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ControllerTests
{
    [Fact]
    public void APadMovesTheKeyboardToPlayerTwoWhoJoinsAndDropsOnThePlayerSelect()
    {
        List<string> log = SetupDrive.BootToMenu();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Assert.True(RewiredHost.KeyboardMapsEnabled(0));
        Assert.False(RewiredHost.KeyboardMapsEnabled(1));

        Joystick pad = RewiredHost.ConnectJoystick("Pad");
        Assert.False(RewiredHost.KeyboardMapsEnabled(0));
        Assert.True(RewiredHost.KeyboardMapsEnabled(1));
        // The pad's player is found while the other three have none.
        Assert.Same(ReInput.players.GetPlayer(0), skull.GetPlayerFromCon(pad));

        // Player 1 (the pad) opens the player select; player 2 (the keyboard) joins with confirm, drops with back.
        SetupDrive.MenuToPlayerSelect();
        SetupDrive.Feed("0 1 Jump press", "2 1 Jump release");
        Assert.True(skull.pActive[1]);
        SetupDrive.Feed("0 1 3 press", "2 1 3 release");
        Assert.False(skull.pActive[1]);
        Assert.True(skull.pActive[0]);

        RewiredHost.DisconnectJoystick(pad);
        Assert.True(RewiredHost.KeyboardMapsEnabled(0));
        Assert.False(RewiredHost.KeyboardMapsEnabled(1));
        SetupDrive.NoException(log);
    }

    [Fact]
    public void InAPartyAPlayerJoinsByAButtonDropsFromThePauseMenuAndAFallRumblesThePad()
    {
        List<string> log = SetupDrive.BootToMenu();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Joystick pad = RewiredHost.ConnectJoystick("Pad 1");
        RewiredHost.ConnectJoystick("Pad 2");

        // Party, the main menu's first option: player 1 against three bots.
        Engine.Run(40);
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM);
        SetupDrive.ThroughCountdown();
        Assert.NotNull(skull.pBrain[1].GetComponent<BeetBotScript>());

        // Player 2 presses a button and takes the bot over.
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM, 1);
        Engine.Run(2);
        Assert.True(skull.pHuman[1]);
        Assert.Null(skull.pBrain[1].GetComponent<BeetBotScript>());

        // Player 2 pauses and takes the second bar, drop: the beetle goes back to a bot.
        SetupDrive.Press(SkullptorScript.ACTION_FIGHT_PAUSE, 1, 30);
        Assert.Equal(new[] { PauseScreenScript.SEL_UNPAUSE, PauseScreenScript.SEL_DROP, PauseScreenScript.SEL_QUIT }, skull.pauseButtons);
        Engine.Run(90);
        SetupDrive.Feed("0 1 Move Vertical -1", "3 1 Move Vertical 0");
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM, 1);
        Assert.True(Engine.RunUntil(() => !skull.gamePaused, 300));
        Assert.False(skull.pHuman[1]);
        Assert.NotNull(skull.pBrain[1].GetComponent<BeetBotScript>());

        // Player 1's beetle falls onto the bottom barrier: the pad rumbles, and stops after a second and a quarter.
        skull.pBrain[0].transform.position = new Vector3(0f, -17f, 0f);
        Engine.Run(3);
        Assert.True(RewiredHost.VibrationLeft(pad) > 0f);
        Engine.Run(90);
        Assert.Equal(0f, RewiredHost.VibrationLeft(pad));
        SetupDrive.NoException(log);
    }
}
