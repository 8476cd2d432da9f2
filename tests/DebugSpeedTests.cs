// The debug speed menu: typed on the keyboard from anywhere, it loads any versus level with all four players.
using System.Collections.Generic;
using StandIn;
using Xunit;

[Collection("engine")]
public class DebugSpeedTests
{
    [Fact]
    public void TypingDebugspeedOpensTheMenuThatLoadsTheChosenLevelWithFourPlayers()
    {
        List<string> log = SetupDrive.BootToMenu();
        var typing = new List<string>();
        foreach (char key in "DEBUGSPEED")
        {
            typing.Add("1 key " + key + " press");
            typing.Add("1 key " + key + " release");
        }
        SetupDrive.Feed(typing.ToArray());
        Assert.Equal(SkullptorScript.SCENE_DEBUGSPEED, SetupDrive.Scene());

        // One world on (the Deepwood), its first level.
        SetupDrive.Feed("20 0 2 1", "3 0 2 0");
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() != SkullptorScript.SCENE_DEBUGSPEED, 600));
        Assert.Equal(SkullptorScript.SCENE_MP_DEEPFOREST_01, SetupDrive.Scene());
        Assert.Equal(SkullptorScript.MATCHTYPE_KILLCOUNT, SkullptorScript.theSkullptor.matchType);
        Assert.All(SkullptorScript.theSkullptor.pHuman, Assert.True);
        SetupDrive.NoException(log);
    }
}
