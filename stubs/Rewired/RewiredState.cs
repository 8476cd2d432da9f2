// Stand-in for the inside of Rewired (not its API): the state that the Rewired stand-in answers from.
// Players, the keyboard, the mouse and the connected joysticks live here; input comes from
// StandIn.RewiredHost and is sampled once a frame, at StandIn.Engine.FrameStarting, as Rewired
// samples its devices at the start of each frame.
using System;
using System.Collections.Generic;

namespace Rewired
{
    internal static class RewiredState
    {
        internal const int SystemPlayerId = 9999999;

        internal static List<Player> players;     // players 0..3
        internal static List<Player> allPlayers;  // the System player first, then players 0..3
        internal static Keyboard keyboard;
        internal static Mouse mouse;
        internal static Controller lastActive;
        internal static readonly Dictionary<string, int> actionIds = new Dictionary<string, int>();
        internal static Action<ControllerStatusChangedEventArgs> connected;
        internal static Action<ControllerStatusChangedEventArgs> disconnected;

        static RewiredState()
        {
            Reset();
            StandIn.Engine.FrameStarting += Advance;
            StandIn.Engine.ControllerButtonDown = ReInput.controllers.GetAnyButtonDown;
        }

        internal static void Reset()
        {
            players = new List<Player>();
            for (int i = 0; i < 4; i++)
            {
                players.Add(new Player(i));
            }
            allPlayers = new List<Player>();
            allPlayers.Add(new Player(SystemPlayerId));
            allPlayers.AddRange(players);
            keyboard = new Keyboard();
            mouse = new Mouse();
            lastActive = null;
            connected = null;
            disconnected = null;
        }

        internal static Player FindPlayer(int playerId)
        {
            foreach (Player p in allPlayers)
            {
                if (p.id == playerId)
                {
                    return p;
                }
            }
            return null;
        }

        internal static int ActionId(string actionName)
        {
            int id;
            if (actionName != null && actionIds.TryGetValue(actionName, out id))
            {
                return id;
            }
            return int.MinValue; // no such action: nothing is ever held on it
        }

        static void Advance()
        {
            foreach (Player p in allPlayers)
            {
                p.Advance();
            }
        }

        internal static void RaiseConnected()
        {
            if (connected != null)
            {
                connected(new ControllerStatusChangedEventArgs());
            }
        }

        internal static void RaiseDisconnected()
        {
            if (disconnected != null)
            {
                disconnected(new ControllerStatusChangedEventArgs());
            }
        }
    }
}
