/*
 * Holds the current level, the highest unlocked level and one boolean choice; GameManager creates
 * and shares a single instance.
 */
#region Using clauses
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace XNALibrary
{
	public class GameData
	{
        public int currLevel;
        public int unlockedLevel;
        public bool isBoyorGirl;
	}
}
