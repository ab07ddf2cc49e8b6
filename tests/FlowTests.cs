/*
 * Plays through the game's screen flow with held keys and the virtual pad. After each step it
 * checks which screens run, through GameHarness.Running, and what GameManager.data and the static
 * Game flags hold. Trial tests begin with StartTrialLevel. Purchased tests pass purchased: true,
 * which clears Guide's trial flag by reflection, and then jump to the screen under test with Show.
 * Steps that change screens are followed by Seconds(1.1), 66 frames of 1/60 s, so the transition
 * ends before the running set is compared.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using XNALibrary;
using Backyard_Battles;
using Game = Backyard_Battles.Game;

namespace Tests
{
    /// <summary>
    /// The screens that the main game leads to, and the purchased campaign.
    /// </summary>
    public class FlowTests
    {
        [Fact]
        public void PauseResumesAndTogglesSoundInItsSubMenu()
        {
            using (var h = new GameHarness())
            {
                h.StartTrialLevel();
                // Escape opens Pause over the level. After the transition only Pause is listed,
                // because Running leaves out MainGame while it is CoveredBy.
                h.Press(Keys.Escape);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Pause" }, h.Running());
                var pause = h.Screen<PauseScreen>("Pause");

                // Right then A on the pause menu opens the sound sub-menu, whose third entry reads
                // Back.
                h.Press(Keys.Right);
                h.Press(Keys.A);
                Assert.Equal(PauseScreen.SubScreenStates.sound, pause.currState);
                Assert.Equal("Back", pause.menuEntries[2].EntryText);
                // The first A in the sub-menu toggles music, and MediaPlayer's volume drops to 0
                // with it.
                h.Press(Keys.A);
                Assert.False(Game.musicOn);
                Assert.Equal(0f, MediaPlayer.Volume);
                // Left reaches entry 0, Sound FX. Turning it off also sets the XACT Default
                // category volume to 0, which the harness reads through the engine's private
                // fields.
                h.Press(Keys.Left);
                h.Press(Keys.A);
                Assert.False(Game.soundOn);
                Assert.Equal("Sound FX: Off", pause.menuEntries[0].EntryText);
                Assert.Equal(0f, GameHarness.DefaultCategoryVolume());
                // Another Left wraps from entry 0 to Back, the last entry. A returns to the main
                // pause menu, with its selection left on entry 1.
                h.Press(Keys.Left);
                h.Press(Keys.A);
                Assert.Equal(PauseScreen.SubScreenStates.main, pause.currState);
                Assert.Equal(1, pause.selectedEntry);

                // Left to entry 0 and A resume the level, so MainGame runs alone again.
                h.Press(Keys.Left);
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainGame" }, h.Running());
            }
        }

        [Fact]
        public void DisconnectedPadPausesTheGame()
        {
            using (var h = new GameHarness())
            {
                h.StartTrialLevel();
                // Disposing the pad detaches it from SDL. Three frames are enough for the game to
                // notice player one's pad is gone and cover MainGame with Pause.
                h.Pad.Dispose();
                h.Frames(3);
                Assert.Equal(Screen.ScreenState.CoveredBy, h.Screen("MainGame").CurrentScreenState);
                Assert.Contains("Pause", h.Running());
            }
        }

        [Fact]
        public void ConfirmLeavesForTheMainMenuOrGoesBackToPause()
        {
            using (var h = new GameHarness())
            {
                h.StartTrialLevel();
                h.Press(Keys.Escape);
                h.Seconds(1.1);
                // From Pause, Left then A opens Confirm.
                h.Press(Keys.Left);
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Confirm" }, h.Running());

                // In Confirm, Right then A backs out to Pause.
                h.Press(Keys.Right);
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Pause" }, h.Running());

                // This time leaving takes A on Pause and then Left with A, after which MainMenu is
                // the only screen running.
                h.Press(Keys.A);
                h.Seconds(1.1);
                h.Press(Keys.Left);
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainMenu" }, h.Running());
            }
        }

        [Fact]
        public void DeathScreenRetriesWithANewLevelOrGoesToTheMainMenu()
        {
            using (var h = new GameHarness())
            {
                h.StartTrialLevel();
                // The level's screen object is kept so the test can show that a retry builds a new
                // one.
                var old = h.Screen<MainGameScreen>("MainGame");
                h.Show("MainGame", "Death");
                Assert.Equal(new[] { "Death" }, h.Running());

                // Enter on the death screen's first choice retries: MainGame runs again, but as a
                // different MainGameScreen instance.
                h.Press(Keys.Enter);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainGame" }, h.Running());
                Assert.NotSame(old, h.Screen("MainGame"));

                h.Show("MainGame", "Death");
                // Right then Enter picks the second choice and goes to MainMenu.
                h.Press(Keys.Right);
                h.Press(Keys.Enter);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainMenu" }, h.Running());
            }
        }

        [Fact]
        public void TrialLevelWonGoesToTheTrialMainMenuAndOnToTheMainMenu()
        {
            using (var h = new GameHarness())
            {
                h.StartTrialLevel();
                h.Show("MainGame", "LevelWon");
                // Winning the trial level leads to TrialMain, and unlockedLevel stays 0 in trial
                // mode.
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "TrialMain" }, h.Running());
                Assert.Equal(0, GameManager.data.unlockedLevel);

                // Right then A on TrialMain calls the guide's sign-in, which at once signs in a
                // local profile for player one.
                h.Press(Keys.Right);
                h.Press(Keys.A);
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
                // Left then A opens the marketplace, which sells nothing here, so the game is
                // still in trial mode.
                h.Press(Keys.Left);
                h.Press(Keys.A);
                Assert.True(Guide.IsTrialMode);
                // Two Rights reach the entry that goes on to the main menu.
                h.Press(Keys.Right);
                h.Press(Keys.Right);
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainMenu" }, h.Running());
            }
        }

        [Fact]
        public void PurchasedCharacterSelectLoadsTheSignedInPlayersUnlockedLevel()
        {
            using (var h = new GameHarness(purchased: true))
            {
                h.Show("Company", "Title");
                h.Press(Keys.A);
                h.Seconds(1.1);
                // Player one is signed in directly, then a save with unlockedLevel 4 is written
                // under the game's title and that gamer's tag.
                Guide.ShowSignIn(1, false);
                GameManager.devices.SaveGame(new GameData { unlockedLevel = 4 }, "BackBatt", GameManager.player.Gamertag);
                h.Show("MainMenu", "CharacterSelect");

                // A on CharacterSelect loads the signed-in player's save, so GameManager.data
                // holds level 4 by the time ChooseLevel shows.
                h.Press(Keys.A);
                h.Seconds(1.1);

                Assert.Equal(new[] { "ChooseLevel" }, h.Running());
                Assert.Equal(4, GameManager.data.unlockedLevel);
            }
        }

        [Fact]
        public void PurchasedLevelWonUnlocksTheNextLevelAndSavesIt()
        {
            using (var h = new GameHarness(purchased: true))
            {
                h.Show("Company", "Title");
                h.Press(Keys.A);
                h.Seconds(1.1);
                Guide.ShowSignIn(1, false);
                // Winning level 0 in the purchased game unlocks level 1.
                GameManager.data.currLevel = 0;
                h.Show("MainMenu", "LevelWon");

                h.Press(Keys.Escape);
                h.Seconds(1.1);

                Assert.Equal(new[] { "ChooseLevel" }, h.Running());
                Assert.Equal(1, GameManager.data.unlockedLevel);
                // The in-memory value is cleared and then reloaded through CharacterSelect, which
                // shows the unlock came from the save and not from memory.
                GameManager.data.unlockedLevel = 0;
                h.Show("ChooseLevel", "CharacterSelect");
                h.Press(Keys.A);
                Assert.Equal(1, GameManager.data.unlockedLevel);
            }
        }

        [Fact]
        public void PurchasedLevelWonWithoutASignedInPlayerSavesNothing()
        {
            using (var h = new GameHarness(purchased: true))
            {
                h.Show("Company", "Title");
                h.Press(Keys.A);
                h.Seconds(1.1);
                h.Show("MainMenu", "LevelWon");
                h.Press(Keys.A);

                Assert.Equal(1, GameManager.data.unlockedLevel);
                // Without a signed-in gamer the unlock stays in memory only. The save under the
                // account name, which is the gamertag a local profile takes, still reads 0.
                Assert.Equal(0, GameManager.devices.LoadGame("BackBatt", Environment.UserName).unlockedLevel);
            }
        }

        [Fact]
        public void LastLevelWonGoesToTheCampaignEndThenTheCredits()
        {
            using (var h = new GameHarness(purchased: true))
            {
                h.Show("Company", "Title");
                h.Press(Keys.A);
                h.Seconds(1.1);
                GameManager.data.unlockedLevel = 7;
                // With the current level at 7, winning leads to Campaign End rather than
                // ChooseLevel.
                GameManager.data.currLevel = 7;
                h.Show("MainMenu", "LevelWon");
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Campaign End" }, h.Running());

                var end = h.Screen<CampaignEnd>("Campaign End");
                var talks = new[] { CampaignEnd.DicussionTimeline.child1, CampaignEnd.DicussionTimeline.child2,
                    CampaignEnd.DicussionTimeline.child3, CampaignEnd.DicussionTimeline.child4, CampaignEnd.DicussionTimeline.mom1 };
                // Each ManageDiscussion call passes 7.1 seconds and moves the talk one step,
                // through child1 to child4 and then mom1. A sixth call ends the talk and leaves
                // for Credits.
                foreach (var talk in talks)
                {
                    end.ManageDiscussion(TimeSpan.FromSeconds(7.1));
                    Assert.Equal(talk, end.discussPos);
                }
                end.ManageDiscussion(TimeSpan.FromSeconds(7.1));
                h.Seconds(1.1);
                Assert.Equal(new[] { "Credits" }, h.Running());
            }
        }

        [Fact]
        public void CampaignEndSkipsToTheCredits()
        {
            using (var h = new GameHarness(purchased: true))
            {
                GameManager.screens.ReplaceScreen("Campaign End", "Campaign End", new CampaignEnd(GameManager.screens));
                h.Show("Company", "Campaign End");
                // B skips the talk and goes straight to Credits.
                h.Press(Keys.B);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Credits" }, h.Running());
            }
        }

        [Fact]
        public void LevelSelectOffersOnlyUnlockedLevels()
        {
            using (var h = new GameHarness(purchased: true))
            {
                // With unlockedLevel 1, levels 0 and 1 are playable, and later ones are drawn
                // crossed out.
                GameManager.data.unlockedLevel = 1;
                h.Show("Company", "ChooseLevel");
                var levels = h.Screen<ChooseLevelScreen>("ChooseLevel");
                // Pixels are read row by row from the 1280-wide render, so index 464 * 1280 + x is
                // column x of row 464. Column 299 must lack the cross's red, and column 411 must
                // have it.
                var pixels = h.Render(() => levels.Draw(GameManager.spriteBatch, GameManager.primitiveBatch));
                var crossedOut = new Color(200, 30, 30);
                Assert.NotEqual(crossedOut, pixels[464 * 1280 + 299]);
                Assert.Equal(crossedOut, pixels[464 * 1280 + 411]);

                // Right moves to level 1, and another Right wraps back to 0, so the selection
                // cycles only through the unlocked levels.
                h.Press(Keys.Right);
                Assert.Equal(1, levels.selectedEntry);
                h.Press(Keys.Right);
                Assert.Equal(0, levels.selectedEntry);

                h.Press(Keys.Right);
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainGame" }, h.Running());
                Assert.Equal(1, GameManager.data.currLevel);
                // Level 1 starts with the grasshopper spawn on and the ant spawn off.
                Assert.True(h.Screen<MainGameScreen>("MainGame").hopperSpawn1.CheckEnabled());
                Assert.False(h.Screen<MainGameScreen>("MainGame").antSpawn.CheckEnabled());
            }
        }

        [Fact]
        public void LevelSelectEscapesToTheMainMenu()
        {
            using (var h = new GameHarness(purchased: true))
            {
                h.Show("Company", "ChooseLevel");
                h.Press(Keys.Escape);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainMenu" }, h.Running());
            }
        }

        [Fact]
        public void FirstLevelOpensTheCampaignIntroWhoseTalkLeadsToTheGame()
        {
            using (var h = new GameHarness(purchased: true))
            {
                h.Show("Company", "ChooseLevel");
                // A on the first level opens the Campaign Intro before the game.
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Campaign Intro" }, h.Running());

                var intro = h.Screen<CampaignIntro>("Campaign Intro");
                var talks = new[] { CampaignIntro.DicussionTimeline.child1, CampaignIntro.DicussionTimeline.mom1,
                    CampaignIntro.DicussionTimeline.child2, CampaignIntro.DicussionTimeline.child3, CampaignIntro.DicussionTimeline.child4 };
                // Each call passes 3.1 seconds and advances the talk in the order child1, mom1,
                // child2, child3, child4. The sixth call ends the talk and starts MainGame.
                foreach (var talk in talks)
                {
                    intro.ManageDiscussion(TimeSpan.FromSeconds(3.1));
                    Assert.Equal(talk, intro.discussPos);
                }
                intro.ManageDiscussion(TimeSpan.FromSeconds(3.1));
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainGame" }, h.Running());
            }
        }

        [Fact]
        public void CampaignIntroSkipsWithBack()
        {
            using (var h = new GameHarness(purchased: true))
            {
                h.Show("Company", "Campaign Intro");
                // Back on the virtual pad, held for two frames, skips the intro straight to
                // MainGame.
                h.PressPad(VirtualPad.Back);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainGame" }, h.Running());
            }
        }
    }
}
