/*
 * A plain value type holding one cell's screen position, traversibility value, sprite, column and
 * row.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public struct Cell
    {
        #region Fields
        public Vector2 position;
        public int traversibility;
        public Sprite cellImage;
        public int column;
        public int row;
        #endregion
    }
}
