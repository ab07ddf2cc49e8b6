/*
 * Holds one menu item's index, display text, screen position and rotation as plain get/set
 * properties, and a nested enum names the index values used by two screens. Because that enum
 * reuses 0 to 2 for both screens, PURCHASE and SOUND are equal, so an index only has meaning
 * alongside the screen it belongs to.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;

namespace XNALibrary
{
    public class MenuEntry
    {
        /// <summary>
        /// Each entry's position in its screen's list: the trial screen's three, then the options
        /// screen's three.
        /// </summary>
        public enum Entry
        {
            PURCHASE = 0, SIGN_IN = 1, CONTINUE = 2,
            SOUND = 0, MUSIC = 1, HOW_TO_PLAY = 2
        }

        #region Fields
        /// <summary>
        /// Compared against Entry values cast to int, so it must match the entry's place in its
        /// screen's list.
        /// </summary>
        private int entryIndex;
        private string entryText;
        private Vector2 position;
        private float rotation;
        #endregion

        #region Properties
        public int EntryIndex
        {
            get { return entryIndex; }
            set { entryIndex = value; }
        }

        public string EntryText
        {
            get { return entryText; }
            set { entryText = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Leaves Position at Vector2.Zero and Rotation at 0, the field defaults, until they are
        /// set through the properties.
        /// </summary>
        public MenuEntry(int entryIndex, string entryText)
        {
            this.entryIndex = entryIndex;
            this.entryText = entryText;
        }

        /// <summary>
        /// Sets every field, for entries placed and turned when they are built.
        /// </summary>
        public MenuEntry(int entryIndex, string entryText, Vector2 position, float rotation)
        {
            this.entryIndex = entryIndex;
            this.entryText = entryText;
            this.position = position;
            this.rotation = rotation;
        }
        #endregion
    }
}
