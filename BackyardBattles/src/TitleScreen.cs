/*
 * Shows the title image and waits for A on any of the four gamepads, or the A key as player one.
 * That controller becomes GameManager.player.Index, the screen swaps to the main menu, and a
 * storage device prompt appears if none has been chosen yet. Back on any pad, or Escape, exits the
 * game. Input is read only once the screen is Active, after base.Update has run.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
#endregion

namespace Backyard_Battles
{
    /// <summary>
    /// Displays the title page and waits for a player to start.
    /// </summary>
    public class TitleScreen : Screen
    {

        #region Variables

        Sprite background;

        #endregion
        #region Initialization

        public TitleScreen(ScreenManager screenManager)
            :
            base()
        {
            background = new Sprite("Title//Title Page");

            this.screenManager = screenManager;
            // Starts hidden, so Update ignores input until the screen manager makes it Active.
            currentScreenState = ScreenState.Hidden;
        }


        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
            base.LoadContent();
        }


        public override void HandleInput()
        {
            base.HandleInput();
        }
        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the screen.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // base.Update runs first, so the state tested here is current for this frame.
            if (currentScreenState != ScreenState.Active) return;

            // Checks PlayerIndex One through Four in turn.
            for (int i = 0; i < 4; i++)
            {
                if (GameManager.input.ButtonPressed((PlayerIndex)i, Buttons.A))
                {
                    // Later screens, such as ChooseLevelScreen, read input from this index, so
                    // only the controller that pressed A drives the menus.
                    GameManager.player.Index = (PlayerIndex)i;

                    screenManager.SwapScreen("Title", "MainMenu");

                    // The storage prompt is shown to the same player who started.
                    if (!GameManager.devices.HasSelectedStorageDevice())
                        GameManager.devices.ShowStorageDevice(GameManager.player.Index);

                }

                // The keyboard is checked only when i is 0 and always maps to player one.
                if (i == 0 && GameManager.input.keyPressed(Keys.A))
                {
                    GameManager.player.Index = PlayerIndex.One;

                    screenManager.SwapScreen("Title", "MainMenu");

                    if (!GameManager.devices.HasSelectedStorageDevice())
                        GameManager.devices.ShowStorageDevice(GameManager.player.Index);

                }

                if (GameManager.input.ButtonPressed((PlayerIndex)i, Buttons.Back))
                {
                    ScreenManager.Game.Exit();
                }

                if (i == 0 && GameManager.input.keyPressed(Keys.Escape))
                {
                    ScreenManager.Game.Exit();
                }
            }
        }


        /// <summary>
        /// Draws the screen.
        /// </summary>
        /// <param name="spriteBatch">Sprite batch.</param>
        /// <param name="primBatch">Primitive batch.</param>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // The image is stretched over the whole screen. Each colour channel is
            // TransitionPosition * 255, truncated by the byte cast; for example, 0.5 gives 127.
            background.Draw(spriteBatch, new Rectangle(0, 0, GameManager.screens.screenWidth, GameManager.screens.screenHeight),
                new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));


            spriteBatch.End();

            // The base draw runs after this screen's batch has ended.
            base.Draw(spriteBatch, primBatch);
        }

        #endregion
    }
}
