// Versus setup from the main menu: player select (scene 7), rules (35), world select (104), up to the level asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;
using StandIn;
using Xunit;

// Boot and input for the versus, pause, controller and debug-speed tests.
static class SetupDrive
{
    // Boots on a fresh data folder to the main menu; log collects Debug.Log and swallowed exceptions.
    public static List<string> BootToMenu()
    {
        var log = new List<string>();
        Engine.Reset();
        RewiredHost.Reset();
        Engine.Log = log.Add;
        Program.Boot(Path.Combine(Path.GetTempPath(), "setup-test-" + Guid.NewGuid().ToString("N")));
        Assert.True(Engine.RunUntil(() => Scene() == SkullptorScript.SCENE_MAIN, 600));
        return log;
    }

    public static T Find<T>() where T : UnityEngine.Component
    {
        foreach (UnityEngine.GameObject go in Engine.AllObjects)
            if (go.GetComponent<T>() != null)
                return go.GetComponent<T>();
        return null;
    }

    public static int Scene()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }

    // Input lines as the start reads them; returns once the scene change they cause has settled.
    public static void Feed(params string[] lines)
    {
        Program.Feed(new StringReader(string.Join("\n", lines)));
    }

    // Main menu: down twice to versus, confirm; player 1 joins the player select by that press.
    public static void MenuToPlayerSelect()
    {
        Feed("40 0 Move Vertical -1", "1 0 Move Vertical 0", "10 0 Move Vertical -1", "1 0 Move Vertical 0",
             "10 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_MULTIPLAYER_1, Scene());
    }

    // From the main menu through the player select and the rules to the world select: player 1 against a bot.
    public static void MenuToWorldSelect()
    {
        MenuToPlayerSelect();
        Feed("0 0 Jump press", "2 0 Jump release", "30 0 Jump press", "2 0 Jump release");
        Feed("30 0 Jump press", "2 0 Jump release");
    }

    // From there into a jungle level, past the control list and the countdown.
    public static void MenuToMatch()
    {
        MenuToWorldSelect();
        Press(SkullptorScript.ACTION_MENU_CONFIRM);
        ThroughCountdown();
    }

    // A level's first match shows the control list until a button is pressed, then counts down; till then the game
    // is frozen.
    public static void ThroughCountdown()
    {
        SkullptorScript skull = SkullptorScript.theSkullptor;
        Assert.True(Engine.RunUntil(() => skull.controlListIsUp, 900));
        Assert.True(skull.gameFroze && UnityEngine.Time.timeScale == 0f);
        Engine.Run(30);
        Press(SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => skull.levelStarted, 900));
        Assert.True(!skull.gameFroze && UnityEngine.Time.timeScale == 1f);
    }

    // A player presses a button and lets go after frames; the press is seen by the next frame.
    public static void Press(int action, int player = 0, int frames = 2)
    {
        RewiredHost.Press(player, action);
        Engine.Run(frames);
        RewiredHost.Release(player, action);
    }

    // A bool that the code last set on the animator of c's object (Unity's GetBool; the stand-in keeps them private).
    public static bool AnimBool(UnityEngine.Component c, string name)
    {
        var bools = (Dictionary<string, bool>)typeof(UnityEngine.Animator).GetField("bools", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(c.GetComponent<UnityEngine.Animator>());
        bool value;
        return bools.TryGetValue(name, out value) && value;
    }

    public static void NoException(List<string> log)
    {
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }
}

[Collection("engine")]
public class VersusSetupTests
{
    [Fact]
    public void PlayerSelectRulesAndWorldSelectAskForAJungleLevelWithTheChosenRules()
    {
        List<string> log = SetupDrive.BootToMenu();
        SkullptorScript skull = SkullptorScript.theSkullptor;
        SetupDrive.MenuToPlayerSelect();
        Assert.True(skull.pActive[0]);

        // Player 1 takes the fighter under the cursor, then confirms again to go on to the rules.
        SetupDrive.Feed("0 0 Jump press", "2 0 Jump release", "30 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_MULTIPLAYER_2, SetupDrive.Scene());
        Assert.True(skull.pHuman[0]);
        Assert.Equal(1, skull.playersActive);

        // Rules: mode to stock, down a row, match cap up to 4, then on to the world select.
        SetupDrive.Feed("0 0 1 1", "3 0 1 0", "20 0 2 -1", "3 0 2 0", "20 0 1 1", "3 0 1 0",
                        "20 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_MULTIPLAYER_3, SetupDrive.Scene());
        Assert.Equal(SkullptorScript.MATCHTYPE_SURVIVAL, skull.matchType);
        Assert.Equal(SkullptorScript.MATCHTYPE_SURVIVAL, skull.mpMatchtype);
        Assert.Equal(4, skull.mpMatchCap);
        // One human needs at least one bot: slot 2 is filled by a bot in another fighter's colour.
        Assert.True(skull.pActive[1] && !skull.pHuman[1]);
        Assert.NotEqual(skull.pColor[0], skull.pColor[1]);

        // The first cell is the jungle: confirming asks for one of its ten versus levels.
        SetupDrive.Press(SkullptorScript.ACTION_MENU_CONFIRM);
        Assert.True(Engine.RunUntil(() => SetupDrive.Scene() != SkullptorScript.SCENE_CONFIG_MULTIPLAYER_3, 600));
        Assert.Equal(SkullptorScript.WORLD_JUNGLE, skull.currWorld);
        Assert.Equal(skull.nextMPScene, SetupDrive.Scene());
        Assert.Contains(SetupDrive.Scene(), new[] { 6, 8, 9, 10, 23, 24, 26, 27, 28, 29 });
        SetupDrive.NoException(log);
    }

    [Fact]
    public void AFighterTakenByOnePlayerIsRefusedToAnotherWhoThenHoldsThePlayerSelect()
    {
        List<string> log = SetupDrive.BootToMenu();
        SetupDrive.MenuToPlayerSelect();
        var menu = SetupDrive.Find<CharacterSelectMenuManagerScript>();

        // Player 1 takes the first fighter; player 2 joins on the second, steps back onto the first and tries it.
        SetupDrive.Feed("0 0 Jump press", "2 0 Jump release", "0 1 Jump press", "2 1 Jump release");
        // Each slot's "press A" prompt follows its player joining.
        var prompts = new Dictionary<int, bool>();
        foreach (UnityEngine.GameObject go in Engine.AllObjects)
            if (go.GetComponent<PlayerSelectPressAScript>() != null)
                prompts[go.GetComponent<PlayerSelectPressAScript>().playerNumber] = SetupDrive.AnimBool(go.transform, "Pressed");
        Assert.Equal(new Dictionary<int, bool> { [1] = true, [2] = true, [3] = false, [4] = false }, prompts);
        SetupDrive.Feed("0 1 1 -1", "3 1 1 0", "30 1 Jump press", "2 1 Jump release");
        Assert.Equal(0, menu.charTakenBy[0]);
        Assert.False(menu.playerChosen[1]);
        Assert.False(menu.readyToGo);

        SetupDrive.Feed("0 0 Jump press", "2 0 Jump release");
        Assert.Equal(SkullptorScript.SCENE_CONFIG_MULTIPLAYER_1, SetupDrive.Scene());
        SetupDrive.NoException(log);
    }

    [Fact]
    public void TheWorldSelectShowsTheWorldsAFreshSaveHasNotOpenedAsLocked()
    {
        List<string> log = SetupDrive.BootToMenu();
        SetupDrive.MenuToWorldSelect();
        Engine.Run(30);
        Assert.Equal(SkullptorScript.SCENE_CONFIG_MULTIPLAYER_3, SetupDrive.Scene());

        // A fresh save opens the jungle to the desert (1-5); the factory, maw, sky and slate (6-9) are locked.
        var locked = new SortedDictionary<float, bool>();
        foreach (UnityEngine.GameObject go in Engine.AllObjects)
            if (go.GetComponent<WorldGridPanelUpdaterScript>() != null)
                locked[go.GetComponent<WorldGridPanelUpdaterScript>().myWorld] = SetupDrive.AnimBool(go.transform, "Locked");
        Assert.Equal(new SortedDictionary<float, bool> { [1] = false, [2] = false, [3] = false, [4] = false, [5] = false,
                                                         [6] = true, [7] = true, [8] = true, [9] = true }, locked);
        SetupDrive.NoException(log);
    }
}
