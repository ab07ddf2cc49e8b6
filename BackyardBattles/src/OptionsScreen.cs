/*
 * Options menu with three horizontally placed entries: sound effects, music and how-to-play. Each
 * Update first moves the selection with left/right input, then handles back and confirm, then runs
 * the base update. Confirming a toggle flips the shared flags Game.soundOn or Game.musicOn, sets
 * the matching audio volume and rewrites the entry's label. Draw fades everything with
 * TransitionPosition and TransitionAlpha and turns a gun sprite toward the selected entry.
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
#endregion

namespace Backyard_Battles
{
    public class OptionsScreen : MenuScreen
    {


        /// <summary>
        /// Public sprites that LoadContent loads from GameManager.content; Draw needs them loaded
        /// first.
        /// </summary>
        public Sprite background = new Sprite("Options//Options");
        public Sprite gun = new Sprite("MainMenuScreen//gun");
        public Sprite strip = new Sprite("MainMenuScreen//black strip");
       
        public OptionsScreen(ScreenManager screenManager)
            : base(screenManager)
        {
           
            this.screenManager = screenManager;
           
           // While the state is UnloadTo, HandleInput returns at once, so no back or confirm input
           // is acted on until the state changes.
           CurrentScreenState = ScreenState.UnloadTo;
            
            // Entry order matters: HandleInput compares selectedEntry, a list index, with the
            // Entry values cast to int, and rewrites menuEntries[0] and [1] directly. The enum
            // values must equal these positions for the right action to fire.
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry((int)MenuEntry.Entry.SOUND, "Sound FX: On"));
            menuEntries.Add(new MenuEntry((int)MenuEntry.Entry.MUSIC, "Music: On"));
            menuEntries.Add(new MenuEntry((int)MenuEntry.Entry.HOW_TO_PLAY, "How To Play"));
        }


        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
            gun.LoadContent(GameManager.content);
            strip.LoadContent(GameManager.content);
            base.LoadContent();
        }
        /// <summary>
        /// Left and right move the selection and wrap. Example: Left at index 0 gives -1, which
        /// wraps to 2; Right at index 2 gives 3, which wraps to 0. Pressing both in one frame
        /// leaves the index unchanged.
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
            // Ignores all input during the UnloadTo state.
            if (currentScreenState == ScreenState.UnloadTo)
                return;

            // Escape or B returns to the screen named "MainMenu". The rest of this method still
            // runs in the same call, so an A press in that frame is also handled.
            if (GameManager.input.keyPressed(Keys.Escape) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B))
                {
                    screenManager.SwapScreen("Options", "MainMenu");
                    
                }
            // Confirm works with the A key or the A gamepad button and acts on the currently
            // selected index.
            if (GameManager.input.keyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case (int)MenuEntry.Entry.SOUND:
                        if (Game.soundOn)
                        {
                            // Muting sets every sound in the "Default" group to volume 0 instead
                            // of stopping it. Turning effects back on restores full volume 1.
                            GameManager.audio.SoundVolumeAll("Default",0f);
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
                    case (int)MenuEntry.Entry.MUSIC:
                        if (Game.musicOn)
                        {
                            // Music is restored to 0.15 rather than 1, so re-enabling it returns
                            // to that quieter level.
                            GameManager.audio.MusicVolume =  0;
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
                    case (int)MenuEntry.Entry.HOW_TO_PLAY:
                    // Moves to the screen registered under the name "How To Play".
                    screenManager.SwapScreen("Options", "How To Play");
                    break;
                }
            }
            base.HandleInput();
        }


        public override void Update(GameTime gameTime)
        {
            // The selection updates before HandleInput, so a confirm in the same frame acts on the
            // newly selected entry.
            HandleMenuInput();
            HandleInput();
            base.Update(gameTime);
        }

      
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            #region SpriteBatch Draws

            // Every tint here uses TransitionPosition*255 per channel. At position 1 the tint is
            // white, which leaves the art unchanged; at 0.5 it is (byte)127.5 = 127, a
            // half-darkened grey; at 0 it is black. The background is stretched to the full screen
            // size.
            spriteBatch.Begin();

            // Background
            background.Draw(spriteBatch, new Rectangle(0, 0, GameManager.screens.screenWidth, GameManager.screens.screenHeight)
                , new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Labels sit at x = 350 + 290*i, giving 350, 640 and 930 at y 440. The selected
                // label gets the fading white tint, and the others multiply by 0, so they are
                // always black with only their alpha fading.
                if (selectedEntry == i)
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText
                    , new Vector2(350 + 290 * i, 440), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                            TransitionAlpha));
                else
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText
                    , new Vector2(350 + 290 * i, 440), new Color((byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0),
                            TransitionAlpha));

            }

            // Only the selected index draws the gun. Its rotation is a field fed back into
            // TurnToTarget together with 0.1f, so the aim carries over from frame to frame toward
            // the selected label's spot.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                {
                    gun.Position = new Vector2(640, 700);
                    gun.Rotation = Movement.TurnToTarget(gun.Position, new Vector2(350 + 290 * i, 440), gun.Rotation, 0.1f);
                    gun.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                            TransitionAlpha));
                }

            }
          
            // The strip is drawn after the gun at (640,695), so it sorts over the gun's base when
            // both share the default batch order.
            strip.Draw(spriteBatch, new Vector2(640, 695), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    TransitionAlpha));

            spriteBatch.End();

            #endregion

            
        }
    }

}
