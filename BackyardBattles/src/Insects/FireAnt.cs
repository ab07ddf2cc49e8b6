/*
 * Declares a FireAnt class with no members beyond an empty constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XNALibrary;

namespace Backyard_Battles.Insects
{
    class FireAnt
    {
		public FireAnt()
		{
		}
	}
}
