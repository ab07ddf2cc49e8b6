#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
#endregion // Using

namespace Backyard_Battles
{
    /// <summary>
    /// Description: Confirmation Screen class, allowing the player to confirm if they wish to leave the game.
    /// </summary>
    public class ConfirmationScreen : MenuScreen
    {
        //Sprite holding the background sprite.
        Sprite background;

        public Sprite gun, strip;

        /// <summary>
        /// Method for creating a Confirmation Screen.
        /// </summary>
        /// <param name="screenManager">The screen manager to control the logic of the game.</param>
        public ConfirmationScreen(ScreenManager screenManager)
            : base()
        {
            background = new Sprite("Exit");
            gun = new Sprite("MainMenuScreen//gun");
            strip = new Sprite("MainMenuScreen//black strip");
            this.screenManager = screenManager;
            currentScreenState = ScreenState.TransitionOn;

            // Create our menu entries.
            menuEntries = new System.Collections.Generic.List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Yes, leave."));
            menuEntries.Add(new MenuEntry(1, "No, continue."));
        }

        /// <summary>
        /// Initializing the Confirmation Screen.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Loading all the content for the Confirmation Screen
        /// </summary>
        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
            gun.LoadContent(GameManager.content);
            strip.LoadContent(GameManager.content);

            base.LoadContent();
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting or 
        /// cancelling the menu.
        /// </summary>
        public override void HandleMenuInput()
        {
            // Move to the previous menu entry?
            if (GameManager.input.keyPressed(Keys.Left) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadLeft) || GameManager.input.ThumbStickTimedLeft(GameManager.player.Index))
                selectedEntry--;

            // Move to the next menu entry?
            if (GameManager.input.keyPressed(Keys.Right) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadRight) || GameManager.input.ThumbStickTimedRight(GameManager.player.Index))
                selectedEntry++;

            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;

            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        /// <summary>
        /// Handles user input, such as advancing to a new screen or playing a sound.
        /// </summary>
        public override void HandleInput()
        {

            // Exit if we can't be doing the update yet.
            if (currentScreenState != ScreenState.Active) return;

            if (GameManager.input.keyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A))
            {
                // Spawn the screen we wish to interact with.
                switch (selectedEntry)
                {
                    #region Yes
                    case 0:
                        if (!Guide.IsTrialMode)
                            GameManager.screens.SwapScreen("Confirm", "MainMenu");
                        else
                            GameManager.screens.SwapScreen("Confirm", "MainMenu");
                        break;

                    #endregion
                    #region No
                    case 1:
                        GameManager.screens.SwapScreen("Confirm", "Pause");
                        break;
                    #endregion
                }
            }
            base.HandleInput();

        }


        /// <summary>
        /// Main update method, this should be a standard method for your game. Although you can change it up 
        /// as you see fit.  However, every screen will need "ScreenState" incase they want to handle input.
        /// If you include input handling in your screen make sure you include "ScreenState" and exit out 
        /// if it is anything besides "active".
        /// </summary>
        /// <param name="gameTime">gameTime contains values of how much time has elapsed since the last update call.
        /// You can use this like elapsedTime, or whatever like that.</param>
        public override void Update(GameTime gameTime)
        {
            HandleMenuInput();
            HandleInput();
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the screen should draw itself.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Vector2(TransitionEffect.slideInAndOut(ScreenManager.screenCenter, TransitionPosition, currentScreenState).X, GameManager.screens.screenCenter.Y), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
           
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(495 + 290 * i, TransitionEffect.slideInAndOut(new Vector2(0, 440), TransitionPosition, currentScreenState).Y), new Vector2(0.75f, 0.75f), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                else
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(495 + 290 * i, TransitionEffect.slideInAndOut(new Vector2(0, 440), TransitionPosition, currentScreenState).Y), new Vector2(0.75f, 0.75f), new Color((byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), TransitionAlpha));
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                {
                    gun.Position = new Vector2(640, 700);
                    gun.Rotation = Movement.TurnToTarget(gun.Position, new Vector2(495 + 290 * i, 440), gun.Rotation, 0.1f);
                    gun.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                }

            }
            strip.Draw(spriteBatch, new Vector2(640, 695), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
