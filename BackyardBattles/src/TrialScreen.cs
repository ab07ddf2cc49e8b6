/*
 * Trial-mode popup menu offering Purchase, Sign In and Continue, with the same left/right
 * selection and A/B handling as the other menu screens. Each Update first checks
 * Guide.IsTrialMode. Once the game is no longer a trial, it installs a fresh MainGameScreen and
 * swaps to it before handling input. Purchase opens the marketplace when the player can buy
 * content. Otherwise it starts an asynchronous message box whose callback, GetButtonResult, can
 * open sign-in. Draw slides the background horizontally and the labels vertically through
 * TransitionEffect while fading them with TransitionPosition.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using XNALibrary;
using ProjectMercury;
#endregion

namespace Backyard_Battles
{
    public class TrialScreen : MenuScreen
    {
        public TrialScreen(ScreenManager screenManager)
            : base(screenManager)
        {
            this.screenManager = screenManager;
            // Starts in UnloadTo, so HandleInput ignores input until the state changes.
            currentScreenState = ScreenState.UnloadTo;
            IsPopup = true;
            menuEntries = new List<MenuEntry>();
            // As in the options menu, positions 0, 1 and 2 must equal the int values of PURCHASE,
            // SIGN_IN and CONTINUE, because HandleInput switches on the list index.
            menuEntries.Add(new MenuEntry((int)MenuEntry.Entry.PURCHASE, "Purchase"));
            menuEntries.Add(new MenuEntry((int)MenuEntry.Entry.SIGN_IN, "Sign In"));
            menuEntries.Add(new MenuEntry((int)MenuEntry.Entry.CONTINUE, "Continue"));
        }

        public override void Initialize()
        {
            base.Initialize();
            

        }


        Sprite background = new Sprite("Trial//Trial mode");
        public Sprite gun = new Sprite("MainMenuScreen//gun");
        public Sprite strip = new Sprite("MainMenuScreen//black strip");
        public bool soundOn = true;
        public bool musicOn = true;

        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
            gun.LoadContent(GameManager.content);
            strip.LoadContent(GameManager.content);
            base.LoadContent();
        }

        /// <summary>
        /// Example of wrapping with three entries: Left from 0 goes to 2, and Right from 2 goes to
        /// 0.
        /// </summary>
        public override void HandleMenuInput()
        {
            if (GameManager.input.keyPressed(Keys.Left) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadLeft) ||
                            GameManager.input.ThumbStickTimedLeft(GameManager.player.Index, false))
                selectedEntry--;
            if (GameManager.input.keyPressed(Keys.Right) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadRight) ||
                GameManager.input.ThumbStickTimedRight(GameManager.player.Index, false))
                selectedEntry++;

            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;

        }

        public override void HandleInput()
        {
            if (currentScreenState == ScreenState.UnloadTo)
                return;

            // B as a key or gamepad button returns to "CharacterSelect". Handling continues in the
            // same call, so A is still checked afterwards.
            if ((GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) ||
                    GameManager.input.keyPressed(Keys.B)))
                {
                GameManager.screens.SwapScreen("Trial", "CharacterSelect");
                }
            if ((GameManager.input.keyPressed(Keys.A) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)))
            {
                switch (selectedEntry)
                {
                    case (int)MenuEntry.Entry.PURCHASE:
                        // The marketplace is opened only when GameManager.player reports it can
                        // purchase content. Otherwise the player is asked to sign in.
                        if (GameManager.player.IsAbleToPurchaseContent(GameManager.player.Index))
                        {
                            try
                            {
                                // Any exception from the Guide call is discarded, and the menu
                                // stays as it was.
                                Guide.ShowMarketplace(GameManager.player.Index);
                            }
                            catch { }
                        }
                        else
                        {
                            // Button order matters: index 0 is "Sign in", which is the value
                            // GetButtonResult checks for.
                            List<string> list = new List<string>();
                            list.Add("Sign in");
                            list.Add("Cancel");
                            try
                            {
                                // BeginShowMessageBox returns immediately with button 0 focused.
                                // GetButtonResult runs later, when the box closes.
                                Guide.BeginShowMessageBox("Sign in", "Must sign into a valid Xbox Live profile.", list, 0, MessageBoxIcon.Warning, GetButtonResult, null);
                            }
                            catch { }
                        }
                        break;
                    case (int)MenuEntry.Entry.SIGN_IN:
                        try
                        {
                            // Opens the sign-in UI with one pane and online profiles not required.
                            // A failure is swallowed, as with the other Guide calls.
                            Guide.ShowSignIn(1, false);
                        }
                        catch (Exception)
                        {

                        }
                        break;
                    case (int)MenuEntry.Entry.CONTINUE:
                        // A new MainGameScreen is registered under "MainGame" before the swap, so
                        // play starts on a new instance.
                        GameManager.screens.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(GameManager.screens));
                        GameManager.screens.SwapScreen("Trial", "MainGame");
                        break;
                }
            }
            base.HandleInput();
        }


        public override void Update(GameTime gameTime)
        {
            // Checked every frame before input. When the game stops being a trial, for example
            // after a purchase, it moves to a new MainGameScreen. Input is still handled
            // afterwards in the same frame.
            if(!Guide.IsTrialMode)
            {
                GameManager.screens.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(GameManager.screens));
                GameManager.screens.SwapScreen("Trial", "MainGame");
            }
            HandleMenuInput();
            HandleInput();
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            #region SpriteBatch Draws

            // The background's X comes from sliding the screen center for the current transition
            // state, while its Y stays fixed at the screen center.
            spriteBatch.Begin();

            // Background
            background.Draw(spriteBatch
                 , new Vector2(TransitionEffect.slideInAndOut(screenManager.screenCenter,
                TransitionPosition, currentScreenState).X, GameManager.screens.screenCenter.Y)
                 , new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));

            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText
                    , new Vector2(350 + 290 * i, TransitionEffect.slideInAndOut(new Vector2(0, 440),
                        TransitionPosition, currentScreenState).Y), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                            TransitionAlpha));
                else
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText
                    , new Vector2(350 + 290 * i, TransitionEffect.slideInAndOut(new Vector2(0, 440),
                        TransitionPosition, currentScreenState).Y), new Color((byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0),
                            TransitionAlpha));

            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                {
                    gun.Position = new Vector2(640, 700); 
                    // The gun aims at the label's resting y of 440, not at its sliding y, so
                    // during a transition it points where the label will settle.
                    gun.Rotation = Movement.TurnToTarget(gun.Position, new Vector2(350 + 290 * i, 440), gun.Rotation, 0.1f);
                    gun.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                            TransitionAlpha));
                }

            }
          
            strip.Draw(spriteBatch, new Vector2(640, 695), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    TransitionAlpha));

            spriteBatch.End();

            #endregion

            // Runs after spriteBatch.End, so the base drawing happens outside this batch.
            base.Draw(spriteBatch, primBatch);
        }
        #region EndOfMenu Purchase Stuffs  

        /// <summary>
        /// Message-box callback. EndShowMessageBox gives the chosen button index, or null when the
        /// box is dismissed without a choice. Only 0, the "Sign in" button, leads on to the sign-in
        /// UI; 1 or null does nothing.
        /// </summary>
        private void GetButtonResult(IAsyncResult r)
        {
            int? result = Guide.EndShowMessageBox(r);
            if (result == 0)
            {
                while (Guide.IsVisible)
                { }
                try
                {
                    Guide.ShowSignIn(1, false);
                }
                catch (Exception)
                { }
            }
        }
        #endregion
}
}
