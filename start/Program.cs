// The start: does the engine's part. It loads scene 0, places each loaded scene's objects (Scenes.Place), runs the
// frame loop, prints each scene change and each Debug.Log, and feeds controller input read from standard input to
// the Rewired stand-in, keyboard keys to the engine and the overlay to the Steam stand-in. It stops on
// Application.Quit, or once the input is over and no scene change has been asked for or under way for two seconds
// (a menu's own delay before its NewScene is a second or so).
//
//   dotnet run --project start [-- [--data DIR] [--steam CLOUDDIR] [--platform NAME]] < input
//   --data: the data folder (Application.persistentDataPath: save file, PlayerPrefs); else env STANDIN_DATA, else ./data
//   --steam: start the Steam stand-in client, keeping its cloud files in CLOUDDIR (by default Steam is not running)
//   --platform: Application.platform, a RuntimePlatform name (by default LinuxPlayer)
//
// Input, one line each (blank lines and '#' comments are skipped):
//   <frames> [<player> <action> press|release|<axis value>]
//   <frames> key <KeyCode> press|release
//   <frames> overlay open|close
// runs <frames> frames, then presses or releases a button, or sets an axis, of Rewired player <player> (0-3);
// or presses or releases a keyboard key (a KeyCode name: D, PageUp, Backslash, ...); or opens or closes the Steam
// overlay (with --steam). <action> is an action id (SkullptorScript.ACTION_*) or a name: Jump (confirm), Start,
// Move Vertical.
//   300                       # the boot reaches the main menu in about 4 s (240 frames)
//   10 0 Move Vertical -1     # player 1 pushes down: the selection moves down one (party -> single player)
//   1 0 Move Vertical 0
//   10 0 Jump press           # confirms: single player asks for scene 13
//   2 0 Jump release
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using StandIn;

public static class Program
{
    // The InputManager's action names that the code asks for, with the menu action each one is.
    static readonly Dictionary<string, int> Actions = new Dictionary<string, int>
    {
        ["Jump"] = SkullptorScript.ACTION_MENU_CONFIRM,
        ["Start"] = SkullptorScript.ACTION_MENU_START,
        ["Move Vertical"] = SkullptorScript.ACTION_MENU_VERT,
    };

    public static void Main(string[] args)
    {
        string data = Engine.DataPath;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
                data = args[i + 1];
            else if (args[i] == "--steam")
                SteamHost.StartClient(args[i + 1]);
            else if (args[i] == "--platform")
                Engine.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
            else
                throw new ArgumentException("unknown option " + args[i]);
        }
        Engine.Log = s => Console.WriteLine("log: " + s);
        Boot(data);
        Feed(Console.In);
        Console.WriteLine($"[{Engine.FrameCount}] {(Engine.QuitRequested ? "quit" : "end")} in scene {SceneManager.GetActiveScene().buildIndex}");
    }

    // Starts the game afresh on data folder data: scene 0 loads with the next frame.
    public static void Boot(string data)
    {
        Directory.CreateDirectory(data);
        Engine.DataPath = data;
        Engine.Reset();
        RewiredHost.Reset();
        foreach (var a in Actions)
            RewiredHost.NameAction(a.Value, a.Key);
        Engine.SceneLoaded -= OnSceneLoaded;
        Engine.SceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(0);
    }

    static void OnSceneLoaded(int scene)
    {
        Console.WriteLine($"[{Engine.FrameCount}] scene {scene}");
        Scenes.Place(scene);
    }

    // Runs the input lines (format above), then the frames until two seconds have passed with no scene change.
    public static void Feed(TextReader input)
    {
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                continue;
            Engine.RunUntil(() => Engine.QuitRequested, int.Parse(w[0]));
            if (w.Length == 1 || Engine.QuitRequested)
                continue;
            if (w[1] == "key")
            {
                Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[2]), w[3] == "press");
                continue;
            }
            if (w[1] == "overlay")
            {
                SteamHost.RaiseOverlay(w[2] == "open");
                continue;
            }
            int player = int.Parse(w[1]);
            string name = string.Join(" ", w, 2, w.Length - 3);
            int action = Actions.TryGetValue(name, out int id) ? id : int.Parse(name);
            string how = w[w.Length - 1];
            if (how == "press")
                RewiredHost.Press(player, action);
            else if (how == "release")
                RewiredHost.Release(player, action);
            else
                RewiredHost.SetAxis(player, action, float.Parse(how, CultureInfo.InvariantCulture));
        }
        int calm = 0;
        Engine.RunUntil(() => Engine.QuitRequested || (calm = Settled() ? calm + 1 : 0) >= 120, 60 * 600);
    }

    // Booted to the main menu or past it, with no NewScene asked for or under way.
    static bool Settled()
    {
        return SceneManager.GetActiveScene().buildIndex >= SkullptorScript.SCENE_MAIN
            && !SkullptorScript.theSkullptor.loadingNewScene;
    }
}
