/*
 * Holds a player's controller index, difficulty and gamer profile, and reads the gamertag and
 * purchase privilege live from Gamer.SignedInGamers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary
{
    public class PlayerData
    {
        //-----------------------------------------------------------------------
        // the player's index
        private PlayerIndex index;
        public PlayerIndex Index
        {
            get { return index; }
            set { index = value; }
        }
        //-----------------------------------------------------------------------
        // the player's difficulty
        private int difficulty;
        /// <summary>
        /// No range is enforced; any int is stored as given.
        /// </summary>
        public int Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }
        //-----------------------------------------------------------------------
        // the player's profile
        private GamerProfile profile;
        public GamerProfile Profile
        {
            get { return profile; }
            set { profile = value; }
        }
        //-----------------------------------------------------------------------
        // the player's gamer tag
        public string Gamertag
        {
            // Looked up on every read from the gamer signed in at the stored index, not taken from
            // Profile.
            get { return Gamer.SignedInGamers[index].Gamertag; }
        }
        //-----------------------------------------------------------------------
        // constructors
        public PlayerData()
        {
            // A new instance defaults to the first controller.
            index = PlayerIndex.One;
        }
        //-----------------------------------------------------------------------
        public bool IsAbleToPurchaseContent(PlayerIndex index)
        {
            // The first signed-in gamer at that index decides the result; if nobody is signed in
            // there, the method returns false.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                if (gamer.PlayerIndex == index)
                {
                    if (gamer.Privileges.AllowPurchaseContent)
                    {
                        return true;
                    }
                    else
                        return false;
                }

            return false;
        }
        //-----------------------------------------------------------------------
    }
}
