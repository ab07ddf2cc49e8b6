/*
 * Stand-in for the Xbox 360's signed-in gamer profiles: a local profile, named after the user
 * account, that Guide.ShowSignIn signs in. Nobody is signed in at start.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; protected set; }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex playerIndex)
        {
            Gamertag = Environment.UserName;
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerPrivileges Privileges { get; private set; }
    }

    public class GamerPrivileges
    {
        /// <summary>
        /// A signed-in local profile may open the (stand-in) marketplace.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        readonly List<SignedInGamer> gamers = new List<SignedInGamer>();

        /// <summary>
        /// The gamer signed in on that controller, or null while nobody is.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers.Find(g => g.PlayerIndex == index); }
        }

        internal void SignIn(PlayerIndex index)
        {
            if (this[index] == null)
                gamers.Add(new SignedInGamer(index));
        }

        public IEnumerator<SignedInGamer> GetEnumerator()
        {
            return gamers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Holds nothing: the local profile has no picture or motto.
    /// </summary>
    public class GamerProfile
    {
    }

    /// <summary>
    /// The Xbox's gamer services need a component that pumps them; the stand-in has nothing to pump.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
