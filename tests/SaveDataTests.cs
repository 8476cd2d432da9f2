// Save data: the save file in the data folder is written, read back on the next start, and cleared from the
// options screen through SCENE_CLEARALL; with the Steam stand-in client running it also goes to the cloud, and the
// overlay pauses the game.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using StandIn;
using Xunit;

[Collection("engine")]
public class SaveDataTests
{
    internal static List<string> BootToMain(string data)
    {
        var log = new List<string>();
        Engine.Log = log.Add;
        Program.Boot(data);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == SkullptorScript.SCENE_MAIN
            && !SkullptorScript.theSkullptor.loadingNewScene, 900));
        return log;
    }

    internal static string NewFolder(string what)
    {
        return Path.Combine(Path.GetTempPath(), what + "-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void SavedDataIsLoadedOnTheNextStartAndClearedFromTheOptions()
    {
        string data = NewFolder("save-test");
        var log = BootToMain(data);
        SkullptorScript.theSkullptor.mpBotAmount = 3;
        SkullptorScript.theSkullptor.worldUnlocks[8] = true;
        SkullptorScript.theSkullptor.SaveData();

        log = BootToMain(data);
        Assert.Equal(3, SkullptorScript.theSkullptor.mpBotAmount);
        Assert.True(SkullptorScript.theSkullptor.worldUnlocks[8]);

        // Options: up twice from Music wraps to Credits, then Clear Data; confirm, push to Yes, confirm.
        SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_OPTIONS);
        Program.Feed(new StringReader(string.Join("\n",
            "60 0 Move Vertical 1", "1 0 Move Vertical 0", "10 0 Move Vertical 1", "1 0 Move Vertical 0",
            "10 0 Jump press", "2 0 Jump release", "5 0 1 1", "1 0 1 0", "10 0 Jump press", "2 0 Jump release")));

        // A second after Yes the options leave for SCENE_CLEARALL, which clears and goes on to the main menu.
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == SkullptorScript.SCENE_MAIN, 600));
        Assert.Contains("Deleting data.", log);
        Assert.Equal(0, SkullptorScript.theSkullptor.mpBotAmount);
        BootToMain(data);
        Assert.False(SkullptorScript.theSkullptor.worldUnlocks[8]);
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }

    [Fact]
    public void ACutShortSaveFileIsReadAsNoSaveAndTheGameStillStarts()
    {
        string data = NewFolder("save-test");
        BootToMain(data);
        SkullptorScript.theSkullptor.worldUnlocks[8] = true;
        SkullptorScript.theSkullptor.SaveData();
        string file = Path.Combine(data, "bugInfo.dat");
        File.WriteAllBytes(file, File.ReadAllBytes(file).AsSpan(0, 500).ToArray());

        var log = BootToMain(data);
        Assert.Contains("Initializing data.", log);
        Assert.False(SkullptorScript.theSkullptor.worldUnlocks[8]);
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
        // The fresh data is saved over the cut one.
        Assert.True(new FileInfo(file).Length > 500);
    }

    [Fact]
    public void SteamClientGetsTheSaveFileAndItsOverlayPausesTheGame()
    {
        string data = NewFolder("steam-test"), cloud = Path.Combine(data, "cloud");
        SteamHost.StartClient(cloud);
        try
        {
            var log = BootToMain(data);
            Assert.True(SkullptorScript.theSkullptor.steamActive);
            SkullptorScript.theSkullptor.mpBotAmount = 2;
            SkullptorScript.theSkullptor.SaveData();
            Assert.Equal(File.ReadAllBytes(Path.Combine(data, "bugInfo.dat")), File.ReadAllBytes(Path.Combine(cloud, "BugFile")));

            Program.Feed(new StringReader("0 overlay open"));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(SkullptorScript.theSkullptor.gameFroze);
            Program.Feed(new StringReader("0 overlay close"));
            Assert.Equal(1f, Time.timeScale);
            Assert.False(SkullptorScript.theSkullptor.gameFroze);
            Assert.DoesNotContain(log, l => l.Contains("Exception"));
        }
        finally
        {
            SteamHost.Shutdown();
        }
    }
}
