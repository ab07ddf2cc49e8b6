/*
 * Runs a two-entry menu for choosing a boy or girl character. Each Update calls HandleMenuInput
 * first, which moves the shared selectedEntry left or right and wraps it at both ends. HandleInput
 * then acts on that index: it writes the choice into GameManager.data.isBoyorGirl and swaps to the
 * level chooser, or to the trial screen in trial mode. Before the level chooser, it copies the
 * highest unlocked level from the save if storage and a signed-in gamer are available. Draw shows
 * the entries and aims a gun sprite at whichever entry is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XNALibrary;
using Microsoft.Xna.Framework.GamerServices;

namespace Backyard_Battles
{
    public class CharacterSelectScreen : MenuScreen
    {
        // Places the two entries about the centre of the screen.
        const float Buffer = 340;
        /// <summary>
        /// Works out to 170, so entry i is drawn at x = 340 + 170 + 85 * 3 * i: 510 for entry 0 and
        /// 765 for entry 1.
        /// </summary>
        const float BufferHalf = Buffer / 2;

        /// <summary>
        /// Both properties read through screenManager, so they only work once the constructor has
        /// assigned it.
        /// </summary>
        Vector2 screenCenter { get { return screenManager.screenCenter; } }
        int screenHeight { get { return screenManager.screenHeight; } }

        /// <summary>
        /// Constructed with asset paths here, but their textures come only from LoadContent.
        /// </summary>
        public Sprite background, gun, strip;


        public CharacterSelectScreen(ScreenManager screenManager)
        {
            background =
                new Sprite("CharacterSelect//Choose a Character");

            gun = new Sprite("MainMenuScreen//gun");

            strip = new Sprite("MainMenuScreen//black strip");


            this.screenManager = screenManager;
            // Input is ignored while the screen is in this state; see HandleInput.
            CurrentScreenState = ScreenState.TransitionOn;
            menuEntries = new List<MenuEntry>();
            // The order of entries must match the switch in HandleInput: index 0 is Boy and index
            // 1 is Girl.
            menuEntries.Add(new MenuEntry(0, "Boy"));
            menuEntries.Add(new MenuEntry(1, "Girl"));
        }


        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);
            gun.LoadContent(GameManager.content);
            strip.LoadContent(GameManager.content);
            base.LoadContent();
        }

        /// <summary>
        /// Left and right pressed in the same frame cancel out. Both checks run before the wrap
        /// below, so the index can briefly be -1 or Count.
        /// </summary>
        public override void HandleMenuInput()
        {
            if (GameManager.input.keyPressed(Keys.Left) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadLeft) ||
                GameManager.input.ThumbStickTimedLeft(GameManager.player.Index, false))
                selectedEntry--;

            if (GameManager.input.keyPressed(Keys.Right) ||
                GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadRight) ||
                GameManager.input.ThumbStickTimedRight(GameManager.player.Index, false))
                selectedEntry++;

            // With two entries, -1 wraps to 1 and 2 wraps to 0.
            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;

            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void HandleInput()
        {
            // Returning here also skips base.HandleInput while the screen transitions on.
            if (currentScreenState == ScreenState.TransitionOn)
                return;
                        
            if (GameManager.input.keyPressed(Keys.Escape) ||
            GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Back))
            {
                // There is no return after this swap, so a confirm press in the same frame is
                // still handled below.
                screenManager.SwapScreen("CharacterSelect", "MainMenu");   
            }

            if (GameManager.input.keyPressed(Keys.A) ||
                (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)))
            {
                switch (selectedEntry)
                {
                    case 0:
                        // True stands for the boy and false for the girl.
                        GameManager.data.isBoyorGirl = true;
                        if (!Guide.IsTrialMode)
                        {
                           GameManager.screens.SwapScreen("CharacterSelect", "ChooseLevel");

                           // The load needs both a selected storage device and a signed-in gamer
                           // at the player's index. Otherwise unlockedLevel keeps its current
                           // value.
                           if(GameManager.devices.HasSelectedStorageDevice() && Gamer.SignedInGamers[GameManager.player.Index] != null)
                            {
                                // Uses the same container name and gamertag that LevelWonScreen
                                // passes to SaveGame.
                                GameData forLevel = GameManager.devices.LoadGame("BackBatt", GameManager.player.Gamertag);
                                GameManager.data.unlockedLevel = forLevel.unlockedLevel;
                            }
                        }
                       else
                            GameManager.screens.SwapScreen("CharacterSelect", "Trial");
                        break;
                    case 1:
                        // Apart from this flag, this case is identical to case 0.
                        GameManager.data.isBoyorGirl = false;
                        if (!Guide.IsTrialMode)
                        {
                            GameManager.screens.SwapScreen("CharacterSelect", "ChooseLevel");

                            if (GameManager.devices.HasSelectedStorageDevice() && Gamer.SignedInGamers[GameManager.player.Index] != null)
                            {
                                GameData forLevel = GameManager.devices.LoadGame("BackBatt", GameManager.player.Gamertag);
                                GameManager.data.unlockedLevel = forLevel.unlockedLevel;
                            }
                        }
                        else
                            GameManager.screens.SwapScreen("CharacterSelect", "Trial");
                        break;
                }
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            // Selection is updated before confirm is checked, so a move and a confirm in the same
            // frame act on the new entry.
            HandleMenuInput();

            HandleInput();


            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Vector2(screenCenter.X, screenCenter.Y),
                new Color(Color.White, TransitionAlpha));

            
            for(int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                {
                    // The selected entry's RGB is TransitionPosition * 255, so it brightens as
                    // TransitionPosition grows. Unselected entries multiply by 0 and stay black.
                    // Only the alpha follows TransitionAlpha.
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(Buffer + BufferHalf + (BufferHalf / 2) * 3*i, 440), new Color((byte)(TransitionPosition * 255),
                        (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                }
                else
                    GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(Buffer + BufferHalf + (BufferHalf / 2) * 3 * i, 440), new Color((byte)(TransitionPosition * 0),
                        (byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), TransitionAlpha));
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (selectedEntry == i)
                {
                    // The gun is placed at bottom centre every frame. Its previous Rotation is fed
                    // back into TurnToTarget with 0.1f, aimed at the same point used for the
                    // selected entry's text.
                    gun.Position = new Vector2(screenCenter.X, screenHeight - 20);
                    gun.Rotation = Movement.TurnToTarget(gun.Position, new Vector2(Buffer + BufferHalf + (BufferHalf / 2) * 3 * i, 440),
                        gun.Rotation, 0.1f);

                    gun.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
                }
            }
            
            // Drawn after the gun, so the strip overlaps its base.
            strip.Draw(spriteBatch, new Vector2(screenCenter.X, screenHeight - 25), new Color(Color.White, TransitionAlpha));

            spriteBatch.End();
        }
    }
}
