// Stand-in for the XNA Framework 3.1 host: billing and sign-in. The game answers as a trial, no profile
// is signed in, and what would open the Guide writes one line to the console instead.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode { AtMenu, ScoreIsTied }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }

    public class SignedInGamer
    {
        public GamerPresence Presence { get; } = new GamerPresence();
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    /// <summary>No profile is signed in.</summary>
    public class SignedInGamerCollection : List<SignedInGamer>
    {
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public static class Guide
    {
        /// <summary>Starts unpaid; only a test's own call may set it to false.</summary>
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode { get { return SimulateTrialMode; } }
        public static bool IsVisible { get { return false; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Guide: sign-in asked for " + paneCount + " profile(s), online only: " + onlineOnly);
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: marketplace asked for player " + player);
        }
    }

    public class GamerServicesComponent : IGameComponent
    {
        public GamerServicesComponent(Game game) { }
        public void Initialize() { }
    }
}
