/*
 * Shows a popup after the player dies, offering "Retry" and "Main Menu" side by side.
 * HandleMenuInput moves the highlighted entry left or right with wrap-around. HandleInput acts on
 * Enter or A: Retry installs a fresh main game screen before swapping back to it, and Main Menu
 * swaps to the menu. Draw slides the background and the entry text with the screen transition,
 * tints the selected entry, and turns a gun sprite toward it.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
#endregion

namespace Backyard_Battles
{
    /// <summary>
    /// The death screen is shown as a popup when the player dies.
    /// </summary>
    public class DeathScreen : MenuScreen
    {
        /// <summary>
        /// The values match the order in which the constructor adds the entries, so selectedEntry
        /// can be compared with them directly.
        /// </summary>
        public enum MenuIndex { tRetry, tMainMenu }

        Sprite background;
        public Sprite gun, strip;

        public DeathScreen(ScreenManager screenManager)
        {
            background = new Sprite(@"You Died//You Died");
            gun = new Sprite(@"MainMenuScreen//gun");
            strip = new Sprite(@"MainMenuScreen//black strip");
            this.screenManager = screenManager;
            currentScreenState = ScreenState.Active;
            
            IsPopup = true;

            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry((int)MenuIndex.tRetry, "Retry"));
            menuEntries.Add(new MenuEntry((int)MenuIndex.tMainMenu, "Main Menu"));
        }

        #region Initialization
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
            gun.LoadContent(GameManager.content);
            strip.LoadContent(GameManager.content);

            base.LoadContent();
        }

        #endregion

        #region Input handling
        public override void HandleMenuInput()
        {
            // Left and right each move one step per key or pad press, or per timed thumbstick
            // tilt.
            if (GameManager.input.keyPressed(Keys.Left) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadLeft)
                || GameManager.input.ThumbStickTimedLeft(GameManager.player.Index, false))
                selectedEntry--;
            if (GameManager.input.keyPressed(Keys.Right) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadRight)
                || GameManager.input.ThumbStickTimedRight(GameManager.player.Index, false))
                selectedEntry++;

            // Wraps the index: with two entries, left from 0 gives -1 and becomes 1, and right
            // from 1 gives 2 and becomes 0.
            if (selectedEntry < 0) selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1) selectedEntry = 0;
        }

        /// <summary>
        /// This function handles all the input for the gameplay
        /// </summary>
        public override void HandleInput()
        {
            // Presses are ignored once the screen is transitioning off.
            if (currentScreenState == ScreenState.TransitionOff)
                return;

            //If enter or A Key is pressed
            if (GameManager.input.keyPressed(Keys.Enter) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case (int)MenuIndex.tRetry:
                        // The old game screen is replaced with a new MainGameScreen before the
                        // swap, so Retry returns to a newly built game rather than the one the
                        // player died in.
                        GameManager.screens.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(GameManager.screens));
                        GameManager.screens.SwapScreen("Death", "MainGame");
                        break;
                    case (int)MenuIndex.tMainMenu:
                        GameManager.screens.SwapScreen("Death", "MainMenu");
                        break;
                }
            }


            base.HandleInput(); // will handle input from the menu
        }

        #endregion
        #region Update and Draw

        /// <summary>
        /// Updates the death screen
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The selection moves before the confirm press is checked, so a move and a confirm in
            // the same frame act on the new entry.
            HandleMenuInput();
            HandleInput();

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the death screen and all of it's content
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Only the X coordinate follows the slide transition; Y stays at the screen centre.
            background.Draw(spriteBatch, 
               new Vector2(TransitionEffect.slideInAndOut(ScreenManager.screenCenter, TransitionPosition, currentScreenState).X, 
                GameManager.screens.screenCenter.Y),
               new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

            // Entries sit 300 pixels apart starting at x 490 (so 490 and 790) and slide vertically
            // toward y 440. The selected entry gets the transition tint; the others are black
            // because each channel is TransitionPosition * 0. All entries share TransitionAlpha.
            for (int i = 0; i < menuEntries.Count; ++i)
            {
                if (selectedEntry == i)
                {
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(490 + 300 * i, 
                        TransitionEffect.slideInAndOut(new Vector2(0, 440), TransitionPosition, currentScreenState).Y),
                        new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

                }
                else
                {
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(490 + 300 * i,
                        TransitionEffect.slideInAndOut(new Vector2(0, 440), TransitionPosition, currentScreenState).Y),
                        new Color((byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), TransitionAlpha));
                }
            }

            for (int i = 0; i < menuEntries.Count; ++i)
            {
                if (selectedEntry == i)
                {
                    // The gun stays anchored at (640, 700). Its current rotation is passed back
                    // into Movement.TurnToTarget with 0.1f on every draw and the result stored, so
                    // its aim carries over between frames as it follows the selected entry at y
                    // 440.
                    gun.Position = new Vector2(640, 700);
                    gun.Rotation = Movement.TurnToTarget(gun.Position, new Vector2(490 + 300 * i, 440), gun.Rotation, 0.1f);
                    gun.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                }
            }
            // The strip is drawn after the gun, so it layers over it.
            strip.Draw(spriteBatch, new Vector2(640, 695), 
                new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);

        }
        #endregion
    }
}
