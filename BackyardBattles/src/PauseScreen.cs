#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
#endregion

namespace Backyard_Battles
{
    /// <summary>
    /// Pause menu shown over the game, with a sound options sub menu.
    /// </summary>
    public class PauseScreen : MenuScreen
    {
        public enum SubScreenStates
        {
            main,
            sound,
            moving
        }
        
        public SubScreenStates currState;
        Sprite background;

        public Sprite gun, strip;

        public PauseScreen(ScreenManager screenManager)
            : base()
        {
            currState = SubScreenStates.main;
            background = new Sprite("Pause//Pause");
            gun = new Sprite("MainMenuScreen//gun");
            strip = new Sprite("MainMenuScreen//black strip");
            this.screenManager = screenManager;
            currentScreenState = ScreenState.TransitionOn;
            IsPopup = true;

            // Create our menu entries.
            menuEntries = new System.Collections.Generic.List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Resume"));
            menuEntries.Add(new MenuEntry(1, "Sound"));
            menuEntries.Add(new MenuEntry(2, "Main Menu"));
        }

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

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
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
                if (currState == SubScreenStates.main)
                {
                    switch (selectedEntry)
                    {
                        #region Resume
                        case 0:
                            // We want to swap to the In Game screen.
                            GameManager.screens.SwapScreen("Pause", "MainGame");
                            break;

                        #endregion
                        #region Sound
                        case 1:
                            currState = SubScreenStates.sound;
                            if (Game.soundOn) menuEntries[0].EntryText = "Sound FX: On"; else menuEntries[0].EntryText = "Sound FX: Off";
                            if (Game.musicOn) menuEntries[1].EntryText = "Music: On"; else menuEntries[1].EntryText = "Music: Off";
                            menuEntries[2].EntryText = "Back";
                            return;

                        #endregion
                        #region Main Menu
                        case 2:
                            // We want to ask for confirmation before leaving.
                            GameManager.screens.SwapScreen("Pause", "Confirm");
                            break;
                        #endregion
                    }
                }

                if (currState == SubScreenStates.sound)
                {
                    switch (selectedEntry)
                    {
                        #region Sound Volume
                        case 0:
                            if (Game.soundOn)
                            {
                                GameManager.audio.SoundVolumeAll("Default", 0);
                                Game.soundOn = false;
                                menuEntries[0].EntryText = "Sound FX: Off";
                            }
                            else
                            {
                                GameManager.audio.SoundVolumeAll("Default", 1f);
                                Game.soundOn = true;
                                menuEntries[0].EntryText = "Sound FX: On";
                            }
                            break;
                        #endregion
                        #region Music Volume
                        case 1:
                            if (Game.musicOn)
                            {
                                GameManager.audio.MusicVolume = 0;
                                Game.musicOn = false;
                                menuEntries[1].EntryText = "Music: Off";
                            }
                            else
                            {
                                GameManager.audio.MusicVolume = 0.15f;
                                Game.musicOn = true;
                                menuEntries[1].EntryText = "Music: On";
                            }
                            break;
                        #endregion
                        #region Back
                        case 2:
                            currState = SubScreenStates.main;
                            menuEntries[0].EntryText = "Resume";
                            menuEntries[1].EntryText = "Sound";
                            menuEntries[2].EntryText = "Main Menu";
                            selectedEntry = 1;
                            break;
                        #endregion
                    }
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

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Vector2(TransitionEffect.slideInAndOut(ScreenManager.screenCenter, TransitionPosition, currentScreenState).X, GameManager.screens.screenCenter.Y), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
           
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(350 + 290 * i, TransitionEffect.slideInAndOut(new Vector2(0, 440), TransitionPosition, currentScreenState).Y), new Vector2(0.75f, 0.75f), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                else
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(350 + 290 * i, TransitionEffect.slideInAndOut(new Vector2(0, 440), TransitionPosition, currentScreenState).Y), new Vector2(0.75f, 0.75f), new Color((byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), TransitionAlpha));
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                {
                    gun.Position = new Vector2(640, 700);
                    gun.Rotation = Movement.TurnToTarget(gun.Position, new Vector2(350 + 290 * i, 440), gun.Rotation, 0.1f);
                    gun.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                }

            }
            strip.Draw(spriteBatch, new Vector2(640, 695), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }

    }
}
