// Stand-in for the Gamer part of Microsoft.Xna.Framework.GamerServices, the console's sign-in
// service, which can't be had here. Nobody is signed in at start; only a test's own call signs one
// in, by setting Gamer.SignedInGamers[index].

using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerPrivileges
    {
        public bool AllowPurchaseContent;
    }

    public class SignedInGamer
    {
        public string Gamertag;
        public GamerPrivileges Privileges = new GamerPrivileges();

        public SignedInGamer(string gamertag, bool allowPurchaseContent)
        {
            Gamertag = gamertag;
            Privileges.AllowPurchaseContent = allowPurchaseContent;
        }
    }

    public class SignedInGamerCollection
    {
        private readonly Dictionary<PlayerIndex, SignedInGamer> gamers = new Dictionary<PlayerIndex, SignedInGamer>();

        /// <summary>
        /// The gamer signed in on that pad, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers.TryGetValue(index, out SignedInGamer g) ? g : null; }
            set { gamers[index] = value; }
        }
    }

    public static class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }
}
