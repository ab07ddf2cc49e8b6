/*
 * Shows a popup after a level is won, sliding and fading its picture in. Escape/Back and A run
 * identical logic. While fewer than 7 levels are unlocked, trial mode goes to TrialMain. Otherwise
 * the game returns to the level chooser, unlocks the next level if the highest one was just
 * beaten, and saves for a signed-in gamer. Once 7 are unlocked, winning level 7 opens a freshly
 * built campaign-end screen, and any other level returns to the chooser.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using XNALibrary;

namespace Backyard_Battles
{
    public class LevelWonScreen : Screen
    {
        Sprite background;
        
        public LevelWonScreen(ScreenManager screenManager)
        {
            background = new Sprite("LevelWonScreen//You did it");

            this.screenManager = screenManager;
            currentScreenState = ScreenState.TransitionOn;
            IsPopup = true;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);

            base.LoadContent();
        }

        #region Update 

        public override void HandleInput()
        {
            if (currentScreenState == ScreenState.TransitionOn)
                return;

            if (GameManager.input.keyPressed(Keys.Escape) ||
            GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Back))
            {
                // Example: winning level 3 with unlockedLevel 3 raises it to 4 and saves.
                // Replaying level 2 leaves it at 3 but still saves.
                if (GameManager.data.unlockedLevel < 7)
                {
                    if (Guide.IsTrialMode)
                    {
                        GameManager.screens.SwapScreen("LevelWon", "TrialMain");
                        // Returning here skips the A check and base.HandleInput for this frame.
                        return;
                    }

                    // The swap is requested before the unlock and save, but those still run in
                    // this call.
                    screenManager.SwapScreen("LevelWon", "ChooseLevel");

                    if (GameManager.data.currLevel == GameManager.data.unlockedLevel)
                        GameManager.data.unlockedLevel++;

                    if (Gamer.SignedInGamers[GameManager.player.Index] != null)
                        GameManager.devices.SaveGame(GameManager.data, "BackBatt", GameManager.player.Gamertag);
                }
                else
                {
                    // At 7 or more unlocked levels nothing is incremented or saved. Only the
                    // destination depends on the level just won.
                    if (GameManager.data.currLevel == 7)
                    {
                        // A new CampaignEnd is handed to ReplaceScreen under the same name before
                        // swapping to it.
                        GameManager.screens.ReplaceScreen("Campaign End", "Campaign End", 
                            new CampaignEnd(GameManager.screens));
                        GameManager.screens.SwapScreen("LevelWon", "Campaign End");
                    }
                    else
                        screenManager.SwapScreen("LevelWon", "ChooseLevel");
                }
            }

            // Repeats the Escape/Back branch exactly. If both inputs fire in one frame outside
            // trial mode, the unlock and save can run twice.
            if (GameManager.input.keyPressed(Keys.A) ||
               (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)))
            {                
                if (GameManager.data.unlockedLevel < 7)
                {
                    if (Guide.IsTrialMode)
                    {
                        GameManager.screens.SwapScreen("LevelWon", "TrialMain");
                        return;
                    }

                    screenManager.SwapScreen("LevelWon", "ChooseLevel");

                    if (GameManager.data.currLevel == GameManager.data.unlockedLevel)
                        GameManager.data.unlockedLevel++;

                    if (Gamer.SignedInGamers[GameManager.player.Index] != null)
                        GameManager.devices.SaveGame(GameManager.data, "BackBatt", GameManager.player.Gamertag);
                }
                else
                {
                    if (GameManager.data.currLevel == 7)
                    {
                        GameManager.screens.ReplaceScreen("Campaign End", "Campaign End", 
                            new CampaignEnd(GameManager.screens));
                        GameManager.screens.SwapScreen("LevelWon", "Campaign End");
                    }
                    else
                        screenManager.SwapScreen("LevelWon", "ChooseLevel");
                }
            }            

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            // Input is handled before base.Update advances the transition.
            HandleInput();            

            base.Update(gameTime);
        }
        #endregion Update

        #region Draw

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {            
            spriteBatch.Begin();

            // Both x and brightness scale with TransitionPosition. With a centre X of 640 and
            // TransitionPosition 0.5, the picture sits at x = 320 with RGB 127.
            background.Draw(spriteBatch, new Vector2(GameManager.screens.screenCenter.X * TransitionPosition, 
                GameManager.screens.screenCenter.Y),
                new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), TransitionAlpha));

            spriteBatch.End();

            // Called after End, so any drawing in the base class is outside this batch.
            base.Draw(spriteBatch, primBatch);
        }
        #endregion Draw
    }
}
