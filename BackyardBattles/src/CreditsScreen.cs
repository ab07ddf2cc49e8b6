/*
 * Shows a full-screen credits picture and goes back to the main menu when Escape or the current
 * player's B button is pressed. The constructor creates the background sprite and marks the screen
 * Active. LoadContent loads that sprite through the shared GameManager content manager. Each
 * Update polls input first and then runs the base screen's update.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using XNALibrary;
#endregion

namespace Backyard_Battles
{
    public class CreditsScreen : Screen
    {
        Sprite background;

        public CreditsScreen(ScreenManager screenManager)
        {

            background = new Sprite(@"Credits//Credits");
    
            this.screenManager = screenManager;
            currentScreenState = ScreenState.Active;
        }


        #region Initialization
        public override void Initialize()
        {
            base.Initialize();
            
        }

        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
         
            base.LoadContent();
        }


        #endregion
        #region Input handling

        /// <summary>
        /// This function handles all the input for this screen
        /// </summary>
        public override void HandleInput()
        {
            // While the screen is transitioning off, input is ignored, so a repeated press cannot
            // request another swap; base.HandleInput is skipped too.
            if (currentScreenState == ScreenState.TransitionOff)
                return;

            //if back button pressed

            if (GameManager.input.keyPressed(Keys.Escape) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B))
            {
                // The swap goes from the screen named "Credits" to the one named "MainMenu", and
                // execution continues to base.HandleInput afterwards.
                screenManager.SwapScreen("Credits", "MainMenu");
            }

            base.HandleInput(); 
        }
        #endregion
        #region Draw methods

        /// <summary>
        /// Updates the credits screen
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Input is read here once per frame, before base.Update runs.
            HandleInput();

            base.Update(gameTime);
        }


        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            // The image is stretched to the whole screen. Each colour channel is
            // TransitionPosition scaled to 0-255 and truncated, so 0.5 gives 127 and the picture
            // is drawn at about half brightness. Alpha comes from TransitionAlpha.
            background.Draw(spriteBatch, new Rectangle(0, 0, GameManager.screens.screenWidth, GameManager.screens.screenHeight),
                new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

            spriteBatch.End();
            
            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }
}
