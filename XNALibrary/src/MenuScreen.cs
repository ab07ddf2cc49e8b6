/*
 * Base for menu screens. It moves a selection index through menuEntries using the keyboard arrows,
 * the D-pad or GameManager.player's timed thumbstick input, wrapping at both ends.
 */
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
	public class MenuScreen : Screen
	{
        #region Fields

        public System.Collections.Generic.List<MenuEntry> menuEntries;

        public int selectedEntry;
        public int selection;

        #endregion
        #region Initialization
        public MenuScreen()
        {

        }

        public MenuScreen(ScreenManager screenManager)
            : base(screenManager)
        {
        }

        public virtual void HandleMenuInput()
        {
            if (GameManager.input.keyPressed(Keys.Up) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadUp)
                || GameManager.input.ThumbStickTimedUp(GameManager.player.Index, false))
            {
                // Pressing up and down in the same frame cancels out, since both adjustments apply
                // before wrapping.
                selectedEntry--;
            }
            if (GameManager.input.keyPressed(Keys.Down) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadDown)
                || GameManager.input.ThumbStickTimedDown(GameManager.player.Index, false))
            {
                selectedEntry++;
            }

            // With three entries, moving up from 0 gives -1, which becomes 2, and moving down from
            // 2 gives 3, which becomes 0. With an empty list the index ends at -1, and menuEntries
            // must be set before this runs.
            if (selectedEntry < 0) selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1) selectedEntry = 0;
        }

        #endregion
	}
}
