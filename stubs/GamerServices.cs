// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (the Xbox LIVE sign-in, marketplace
// and messaging services and the Guide overlay), which MonoGame does not have. Nothing is bought
// or sent: the game runs in trial mode, the Guide never opens, and what it would show is printed.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// Not bought. Only a test sets it otherwise.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return false; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Guide: sign-in for " + paneCount + " player(s)" + (onlineOnly ? ", online only" : ""));
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: marketplace offer for " + player);
        }

        public static void ShowComposeMessage(PlayerIndex player, string text, FriendCollection recipients)
        {
            int count = recipients == null ? 0 : recipients.Count;
            Console.WriteLine("Guide: message from " + player + " to " + count + " recipient(s): " + text.Replace("\n", " / "));
        }
    }

    public enum GamerPrivilegeSetting
    {
        Blocked,
        Everyone
    }

    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }

        public GamerPrivilegeSetting AllowCommunication { get { return GamerPrivilegeSetting.Everyone; } }
    }

    public sealed class FriendCollection : List<SignedInGamer>
    {
    }

    /// <summary>
    /// A local profile on one pad, not signed in to LIVE.
    /// </summary>
    public sealed class SignedInGamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public bool IsSignedInToLive { get { return false; } }

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        public FriendCollection GetFriends()
        {
            return new FriendCollection();
        }
    }

    public sealed class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = { new SignedInGamer(), new SignedInGamer(), new SignedInGamer(), new SignedInGamer() };

        public SignedInGamer this[PlayerIndex index] { get { return gamers[(int)index]; } }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }
}
