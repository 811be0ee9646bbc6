// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox sign-in, Guide and marketplace), which
// MonoGame lacks. Guide.ShowSignIn signs the OS user in on every empty controller slot, signed in
// to Live (so the scores earned here are shared) and never as a guest. The title is always unpaid
// (trial) unless a test or a try sets IsTrialMode itself, and the marketplace sells nothing.
// Message boxes go to the console and answer as if OK were pressed.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }

    public static class Guide
    {
        static bool isTrialMode = true;

        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            set { isTrialMode = value; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
                if (Gamer.SignedInGamers[playerIndex] == null)
                    Gamer.SignedInGamers.SignIn(playerIndex, new SignedInGamer(Environment.UserName, playerIndex));
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: nothing is sold here.");
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton,
            MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            return new CompletedResult(0, callback, state);
        }
    }

    public class Gamer
    {
        static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public string Gamertag;

        public Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public readonly PlayerIndex PlayerIndex;
        public bool IsSignedInToLive = true;
        public bool IsGuest = false;
        public GamerPrivileges Privileges = new GamerPrivileges();

        public SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            PlayerIndex = playerIndex;
        }
    }

    /// <summary>
    /// A profile may play System Link sessions and trade content, but buys nothing.
    /// </summary>
    public class GamerPrivileges
    {
        public bool AllowOnlineSessions = true;
        public bool AllowTradeContent = true;
        public bool AllowPurchaseContent = false;
    }

    public class SignedInGamerCollection
    {
        SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        internal void SignIn(PlayerIndex index, SignedInGamer gamer)
        {
            gamers[(int)index] = gamer;
        }
    }
}
