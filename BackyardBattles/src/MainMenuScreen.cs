/*
 * Runs the main menu, with "Play", "Options" and "Credits" laid out horizontally, and handles the
 * storage-device and sign-in prompts. Update first offers a storage-device prompt once while the
 * screen is active, then moves the selection and acts on input; B or Escape returns to "Title".
 * Choosing Play may show a sign-in message box once instead of continuing, and a later Play press
 * goes to "CharacterSelect". When the first button is chosen, each message box callback waits for
 * the Guide to close and then opens the storage selector or the sign-in pane.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Backyard_Battles
{

    public class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// The values follow the order in which the constructor adds the entries, which is also
        /// their left-to-right drawing order.
        /// </summary>
        public enum MenuIndex { tPlay, tOptions, tCredits }

        public Sprite background, gun, strip;

        /// <summary>
        /// These flags keep each Guide prompt to at most one showing per menu instance; each is set
        /// only after BeginShowMessageBox returns without throwing.
        /// </summary>
        public bool askedForStorage;
        public bool askedToSignin;

        public MainMenuScreen(ScreenManager screenManager)
        {
            background = new Sprite(@"MainMenuScreen//Main Menu");
            gun = new Sprite(@"MainMenuScreen//gun");
            strip = new Sprite(@"MainMenuScreen//black strip");

            askedForStorage = false;
            askedToSignin = false;


            this.screenManager = screenManager;
            CurrentScreenState = ScreenState.Active;

            // Create our menu entries.
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry((int)MenuIndex.tPlay, "Play"));
            menuEntries.Add(new MenuEntry((int)MenuIndex.tOptions, "Options"));
            menuEntries.Add(new MenuEntry((int)MenuIndex.tCredits, "Credits"));
        }


        #region Load Resoures

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
            gun.LoadContent(GameManager.content);
            strip.LoadContent(GameManager.content);

            base.LoadContent();
        }

        #endregion
        #region Input handling

        /// <summary>
        /// Handles input for the main menu options
        /// </summary>
        public override void HandleMenuInput()
        {
            // Left and right step one entry per press or per timed stick tilt.
            if (GameManager.input.keyPressed(Keys.Left)     || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadLeft)      || GameManager.input.ThumbStickTimedLeft(GameManager.player.Index, false))
                selectedEntry--;
            if (GameManager.input.keyPressed(Keys.Right)    || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadRight)     || GameManager.input.ThumbStickTimedRight(GameManager.player.Index, false))
                selectedEntry++;

            // Wrap-around: with three entries, left from 0 gives 2 and right from 2 gives 0.
            if (selectedEntry < 0) selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1) selectedEntry = 0;
        }

        /// <summary>
        /// This function handles all the input for this screen
        /// </summary>
        public override void HandleInput()
        {
            // Presses are ignored once the screen is transitioning off.
            if (currentScreenState == ScreenState.TransitionOff)
                return;

            //if back button pressed
            if (GameManager.input.keyPressed(Keys.Escape) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B))
            {
                screenManager.SwapScreen("MainMenu", "Title");
            }

            //if the enter button or A button is pressed
            if (GameManager.input.keyPressed(Keys.Enter) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case (int)MenuIndex.tPlay:
                        {
                            // The sign-in prompt appears only if it has not appeared yet, nobody
                            // is signed in on the player's index, the game is not a trial and a
                            // storage device is chosen. When it appears, this press does not leave
                            // the menu; the next Play press, with askedToSignin now true, goes to
                            // character select.
                            if (!askedToSignin && Gamer.SignedInGamers[GameManager.player.Index] == null
                                    && !Guide.IsTrialMode && GameManager.devices.HasSelectedStorageDevice())
                            {
                                try
                                {
                                    List<string> buttons = new List<string>();
                                    buttons.Add("Sign In");
                                    buttons.Add("Cancel");
                                    Guide.BeginShowMessageBox("Sign in",
                                        "In order to save and load your progress, sign in.",
                                        buttons, 0, MessageBoxIcon.Alert, new AsyncCallback(GetSignInButtonResult), null);
                                    // The flag is set after the call, so a thrown exception leaves
                                    // it false and the prompt is tried again on the next Play
                                    // press.
                                    askedToSignin = true;
                                }
                                catch
                                {
                                    // guide is busy or something else happened so just continue
                                }
                            }
                            else
                            {
                                screenManager.SwapScreen("MainMenu", "CharacterSelect");
                            }
                        }
                        break;
                    case (int)MenuIndex.tOptions:
                        // A new OptionsScreen replaces the registered one before the swap, so
                        // Options opens on a newly built screen each time.
                        screenManager.ReplaceScreen("Options", "Options", new OptionsScreen(screenManager));
                        screenManager.SwapScreen("MainMenu", "Options");
                        break;
                    case (int)MenuIndex.tCredits:
                        screenManager.SwapScreen("MainMenu", "Credits");
                        break;
                }
            }
            base.HandleInput(); 
        }

       
        #endregion


        #region Update and Draw
        /// <summary>
        /// Update the Main menu
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Shown only while the screen is Active, only once, and only when the device manager
            // asks for the warning; if the Guide throws, askedForStorage stays false and the next
            // frame tries again.
            if (!askedForStorage && GameManager.devices.ShouldShowWarningScreen() && 
                (currentScreenState == Screen.ScreenState.Active))
            {
                try
                {
                    List<string> buttons = new List<string>();
                    buttons.Add("Select Storage Device");
                    buttons.Add("Cancel");
                    Guide.BeginShowMessageBox("Select Storage Device",
                        "In order to save and load your progress, select a storage device.",
                        buttons, 0, MessageBoxIcon.Alert, new AsyncCallback(GetStorageButtonResult), null);
                    askedForStorage = true;
                }
                catch
                {
                    // guide is busy or something else happened so just continue
                }
            }

            // The storage check runs before input, and the selection moves before the confirm
            // press is read.
            HandleMenuInput();
            HandleInput();

            base.Update(gameTime);
        }

        /// <summary>
        /// draw the menu
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Rectangle(0, 0, GameManager.screens.screenWidth, GameManager.screens.screenHeight),
                new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

            // Entries are 290 pixels apart starting at x 350 (so 350, 640 and 930) at y 440. The
            // selected entry gets the transition tint; the others are black because each channel
            // is TransitionPosition * 0.
            for (int i = 0; i < menuEntries.Count; ++i)
            {
                if (selectedEntry == i)
                {
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(350 + 290 * i, 440),
                        new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

                }
                else
                {
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(350 + 290 * i, 440),
                        new Color((byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), TransitionAlpha));
                }
            }

            for (int i = 0; i < menuEntries.Count; ++i)
            {
                if (selectedEntry == i)
                {
                    // The gun is anchored below the menu, and its rotation is fed back through
                    // TurnToTarget with 0.1f, so its aim carries across frames toward the selected
                    // entry.
                    gun.Position = new Vector2(640, 700);
                    gun.Rotation = Movement.TurnToTarget(gun.Position, new Vector2(350 + 290 * i, 440), gun.Rotation, 0.1f);
                    gun.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                }
            }
            // The strip is drawn last, over the gun.
            strip.Draw(spriteBatch, new Vector2(640, 695), 
                new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

            spriteBatch.End();

        }
    
        #endregion

        #region Helpers
        /// <summary>
        /// Gets the result of the select device message box
        /// </summary>
        private void GetStorageButtonResult(IAsyncResult r)
        {
            // EndShowMessageBox returns the index of the chosen button, or null when none was
            // chosen. Here 0 is "Select Storage Device", and null never equals 0, so cancelling
            // does nothing.
            int? result = Guide.EndShowMessageBox(r);

            if (result == 0)
            {
        
                // Spins until the message box has closed, because the Guide cannot open the
                // storage selector while another Guide screen is visible.
                while (Guide.IsVisible)
                {
                }

                try
                {
                    GameManager.devices.ShowStorageDevice(GameManager.player.Index);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Shows the signin screen when OK is selected on the message box
        /// </summary>
        private void GetSignInButtonResult(IAsyncResult r)
        {
            // 0 is the "Sign In" button; Cancel (1) or null does nothing.
            int? result = Guide.EndShowMessageBox(r);

            if (result == 0)
            {
                while (Guide.IsVisible)
                {
                }

                try
                {
                    // Opens the sign-in pane for one player, with offline profiles allowed because
                    // onlineOnly is false.
                    Guide.ShowSignIn(1, false);
                }
                catch (Exception)
                {
                    // No need to do anything, this exception is thrown in trial mode messages and sign in messages
                    // and does not need to be noticed
                }
            }
        }
        #endregion
    }

}
