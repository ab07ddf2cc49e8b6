/*
 * Shows eight level slots, four easy then four hard, lets the player move a selection left and
 * right among the unlocked ones, and starts the chosen level. Each frame Update runs
 * HandleMenuInput to move selectedEntry, then HandleInput to go back or confirm, then Pulsate to
 * scale the selected icon, then the base update. selectedEntry indexes menuEntries and levelIcons
 * alike, so both lists must stay the same length and in the same order; Draw places icon i at
 * entry i's position. GameManager.data.unlockedLevel limits which entries can be selected and
 * decides which are drawn crossed out.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
#endregion

namespace Backyard_Battles
{
    /// <summary>
    /// Represents a level menu screen.
    /// </summary>
    public class ChooseLevelScreen : MenuScreen
    {
        #region Variables

        public Sprite background;
        public Sprite gun;
        public Sprite strip;
        public Sprite crossOut;
        /// <summary>
        /// Parallel to menuEntries: the icon at index i is drawn at menuEntries[i].Position and
        /// pulsates when selectedEntry is i.
        /// </summary>
        public List<Sprite> levelIcons = new List<Sprite>();

        #endregion
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChooseLevelScreen(ScreenManager screenManager)
            :
            base()
        {
            // Only the content paths are set here; the textures are loaded later in LoadContent.
            background = new Sprite("ChooseLevelScreen//Choose a Level");
            gun = new Sprite("MainMenuScreen//gun");
            strip = new Sprite("MainMenuScreen//black strip");
            crossOut = new Sprite("ChooseLevelScreen//crossed out");

            this.screenManager = screenManager;

            // Starts hidden; HandleInput ignores input until the screen is Active.
            CurrentScreenState = ScreenState.Hidden;

            // Create our menu entries.
            menuEntries = new List<MenuEntry>();
            // The first argument matches the list index. X positions are spaced roughly 110 to 120
            // apart within a group, and the wider gap between 520 and 762 splits the easy group
            // from the hard group.
            menuEntries.Add(new MenuEntry(0, "Easy 1", new Vector2(184, 464), 0.0f));
            menuEntries.Add(new MenuEntry(1, "Easy 2", new Vector2(299, 464), 0.0f));
            menuEntries.Add(new MenuEntry(2, "Easy 3", new Vector2(411, 464), 0.0f));
            menuEntries.Add(new MenuEntry(3, "Easy 4", new Vector2(520, 464), 0.0f));
            menuEntries.Add(new MenuEntry(4, "Hard 1", new Vector2(762, 464), 0.0f));
            menuEntries.Add(new MenuEntry(5, "Hard 2", new Vector2(876, 464), 0.0f));
            menuEntries.Add(new MenuEntry(6, "Hard 3", new Vector2(988, 464), 0.0f));
            menuEntries.Add(new MenuEntry(7, "Hard 4", new Vector2(1098, 464), 0.0f));

            // The hard row reuses the same four images as the easy row, so index 4 shows the same
            // picture as index 0, and so on.
            levelIcons.Add(new Sprite("ChooseLevelScreen//ant", 1, 2, 86,41, 2, 0.0f));
            levelIcons.Add(new Sprite("ChooseLevelScreen//grasshopper", 1, 2, 87, 46, 2, 0.0f));
            levelIcons.Add(new Sprite("ChooseLevelScreen//bee", 1, 2, 56, 43, 2, 0.0f));
            levelIcons.Add(new Sprite("ChooseLevelScreen//question mark", 1, 2, 31, 46, 2, 0.0f));
            levelIcons.Add(new Sprite("ChooseLevelScreen//ant", 1, 2, 86, 41, 2, 0.0f));
            levelIcons.Add(new Sprite("ChooseLevelScreen//grasshopper", 1, 2, 87, 46, 2, 0.0f));
            levelIcons.Add(new Sprite("ChooseLevelScreen//bee", 1, 2, 56, 43, 2, 0.0f));
            levelIcons.Add(new Sprite("ChooseLevelScreen//question mark", 1, 2, 31, 46, 2, 0.0f));
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
            gun.LoadContent(GameManager.content);
            strip.LoadContent(GameManager.content);
            crossOut.LoadContent(GameManager.content);

            for (int i = 0; i < levelIcons.Count; i++)
            {
                levelIcons[i].LoadContent(GameManager.content);
            }

            // The base load runs after this screen's own sprites are loaded.
            base.LoadContent();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Respond to user input, changing menu selection.
        /// </summary>
        public override void HandleMenuInput()
        {
            // Move to the previous menu entry?
            if (GameManager.input.keyPressed(Keys.Left) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadLeft) || GameManager.input.ThumbStickTimedLeft(GameManager.player.Index, false))
            {
                // The selection can step out of range here; the checks below wrap it back.
                selectedEntry--;
            }

            // Move to the next menu entry?
            if (GameManager.input.keyPressed(Keys.Right) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadRight) || GameManager.input.ThumbStickTimedRight(GameManager.player.Index, false))
            {
                selectedEntry++;
            }

            // Wraps inside 0..unlockedLevel. With unlockedLevel 2, Left from 0 gives -1 and
            // becomes 2; Right from 2 gives 3 and becomes 0. Locked entries are never selected.
            if (selectedEntry < 0)
                selectedEntry = GameManager.data.unlockedLevel;

            if (selectedEntry > GameManager.data.unlockedLevel)
                selectedEntry = 0;
        }


        /// <summary>
        /// Handles input for quitting the screen.
        /// </summary>
        public override void HandleInput()
        {
            // Only process input if this screen has focus
            if (currentScreenState != ScreenState.Active) return;

            // Backing out swaps to the main menu; the confirm check below still runs in the same
            // call.
            if (GameManager.input.keyPressed(Keys.Escape) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B))
            {
                screenManager.SwapScreen("ChooseLevel", "MainMenu");
            }

            // The keyboard A key mirrors the gamepad A button.
            if (GameManager.input.keyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A))
            {
                // Each case stores its index as currLevel and then replaces "MainGame" with a new
                // MainGameScreen, so the level starts on a fresh instance rather than the one left
                // from a previous run.
                switch (selectedEntry)
                {
                    // Opens the easy level 1.
                    case 0:
                        GameManager.data.currLevel = 0;

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        // Only the first easy level builds a new Campaign Intro and goes there
                        // instead of straight to MainGame.
                        screenManager.ReplaceScreen("Campaign Intro", "Campaign Intro", new CampaignIntro(screenManager));
                        screenManager.SwapScreen("ChooseLevel", "Campaign Intro");

                        break;

                    // Opens the easy level 2.
                    case 1:
                        GameManager.data.currLevel = 1;

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("ChooseLevel", "MainGame");

                        break;

                    // Opens the easy level 3.
                    case 2:
                        GameManager.data.currLevel = 2;

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("ChooseLevel", "MainGame");

                        break;

                    // Opens the easy level 4.
                    case 3:
                        GameManager.data.currLevel = 3;

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("ChooseLevel", "MainGame");

                        break;

                    // Opens the hard level 1.
                    case 4:
                        GameManager.data.currLevel = 4;

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("ChooseLevel", "MainGame");

                        break;

                    // Opens the hard level 2.
                    case 5:
                        GameManager.data.currLevel = 5;

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("ChooseLevel", "MainGame");

                        break;

                    // Opens the hard level 3.
                    case 6:
                        GameManager.data.currLevel = 6;

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("ChooseLevel", "MainGame");

                        break;

                    // Opens the hard level 4.
                    case 7:
                        GameManager.data.currLevel = 7;

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("ChooseLevel", "MainGame");

                        break;
                }
            }

            // The base input handling runs after this screen's own checks.
            base.HandleInput();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the level menu screen.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Allows the menu entries to update.
            HandleMenuInput();
            // Runs after HandleMenuInput, so a confirm acts on the selection as moved and wrapped
            // in this frame.
            HandleInput();

            // Called after the wrap, so selectedEntry is a valid index into levelIcons.
            Pulsate(gameTime);

            base.Update(gameTime);
        }


        public void Pulsate(GameTime gameTime)
        {
            // The scale is sin(2t) * 0.07 + 1, swinging between 0.93 and 1.07 about every 3.14
            // seconds. Only the selected icon is set, so an icon that loses the selection keeps
            // the scale it had at that moment.
            levelIcons[selectedEntry].Scale = new Vector2((float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2) * .07f + 1);
        }


        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Centred at (640, 360), the middle of the 1280 by 720 back buffer set up in Game.
            background.Draw(spriteBatch, new Vector2(640, 360), new Color(Color.White, TransitionAlpha));

            // Draw the menu items
            for (int i = 0; i < menuEntries.Count; i++)
            {
                levelIcons[i].Draw(spriteBatch, menuEntries[i].Position, new Color(Color.White, TransitionAlpha));

                // Entries past unlockedLevel are the ones the selection cannot reach, and they get
                // the cross-out overlay on top of their icon.
                if (i > GameManager.data.unlockedLevel)
                {
                    crossOut.Draw(spriteBatch, menuEntries[i].Position, new Color(Color.White, TransitionAlpha));
                }
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                {
                    gun.Position = new Vector2(640, 700);
                    // The gun pivots at (640, 700) toward the selected entry. Its current rotation
                    // is passed back in with 0.1, so each frame's angle builds on the last one.
                    gun.Rotation = Movement.TurnToTarget(gun.Position, menuEntries[i].Position, gun.Rotation, 0.1f);
                    gun.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
                }
            }

            // With the default Begin, sprites are drawn in call order, so the strip is drawn last
            // and lies over the gun.
            strip.Draw(spriteBatch, new Vector2(640, 695), new Color(Color.White, TransitionAlpha));
            spriteBatch.End();
        }

        #endregion
    }
}
