/*
 * Drives the game's menus with key and gamepad presses inside a GameHarness, then checks which
 * screens run, along with storage selection, sign-in, trial mode, the sound and music settings and
 * the chosen character. Most presses are followed by 1.1 seconds of updates, enough for a
 * one-second screen transition to finish before the harness's Running list is compared. The Game
 * alias points at the game's own Game class, whose static soundOn and musicOn flags the option
 * tests read.
 */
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
    public class MenuTests
    {

        [Fact]
        public void TitleAKeyOpensMainMenuAndChoosesStorageDeviceAndEscapeQuits()
        {
            using (var h = new GameHarness())
            {
                // On the title screen, A opens the main menu and asks for a storage device, which
                // is chosen by the time the menu runs. Escape on the title screen exits the game.
                h.Show("Company", "Title");
                Assert.False(GameManager.devices.HasSelectedStorageDevice());

                h.Press(Keys.A);
                h.Seconds(1.1);

                Assert.Equal(new[] { "MainMenu" }, h.Running());
                Assert.True(GameManager.devices.HasSelectedStorageDevice());

                h.Show("MainMenu", "Title");
                h.Press(Keys.Escape);
                Assert.True(h.Exiting());
            }
        }

        [Fact]
        public void TitlePadAOpensMainMenuAndBackQuits()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "Title");
                // A pad press starts the main menu's transition at once, before any time passes.
                // Back on the title screen exits, as Escape does.
                h.PressPad(VirtualPad.A);
                Assert.Equal(Screen.ScreenState.TransitionOn, h.Screen("MainMenu").CurrentScreenState);

                h.Show("MainMenu", "Title");
                h.PressPad(VirtualPad.Back);
                Assert.True(h.Exiting());
            }
        }

        [Fact]
        public void MainMenuChoosesWithLeftRightOpensWithEnterAndEscapesToTitleAndCreditsGoBack()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "MainMenu");
                var menu = h.Screen<MainMenuScreen>("MainMenu");

                // The main menu's three entries wrap: Left from entry 0 goes to 2, and Right from
                // 2 returns to 0. Two more Rights reach entry 2, Credits.
                h.Press(Keys.Left);
                Assert.Equal(2, menu.selectedEntry);
                h.Press(Keys.Right);
                Assert.Equal(0, menu.selectedEntry);
                h.Press(Keys.Right);
                h.Press(Keys.Right);
                h.Press(Keys.Enter);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Credits" }, h.Running());

                // Escape or pad B leaves Credits for the main menu, and Escape on the main menu
                // goes back to the title screen.
                h.Press(Keys.Escape);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainMenu" }, h.Running());
                h.Show("MainMenu", "Credits");
                h.PressPad(VirtualPad.B);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainMenu" }, h.Running());

                h.Press(Keys.Escape);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Title" }, h.Running());
            }
        }

        [Fact]
        public void MainMenuAsksAgainForAStorageDeviceWhenNoneWasChosen()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "Title");
                h.Press(Keys.A);
                // The player was asked, and the device went away.
                GameHarness.Set(GameManager.devices, "device", null);
                Assert.True(GameManager.devices.ShouldShowWarningScreen());

                h.Seconds(1.1);

                Assert.True(h.Screen<MainMenuScreen>("MainMenu").askedForStorage);
                Assert.True(GameManager.devices.HasSelectedStorageDevice());
            }
        }

        [Fact]
        public void PurchasedPlayAsksToSignInFirst()
        {
            using (var h = new GameHarness(purchased: true))
            {
                h.Show("Company", "Title");
                h.Press(Keys.A);
                h.Seconds(1.1);

                // With the game purchased, the first Enter on the main menu signs player one in
                // and stays on the menu; the second Enter opens character select.
                h.Press(Keys.Enter);
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
                Assert.Equal(new[] { "MainMenu" }, h.Running());

                h.Press(Keys.Enter);
                Assert.Contains("CharacterSelect", h.Running());
            }
        }

        [Fact]
        public void OptionsToggleSoundAndMusicAndOpenHowToPlay()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "MainMenu");
                // Options is entry 1. There, A toggles the selected entry. Sound off mutes the
                // Default category and changes the entry text, and sound on restores volume 1.
                // Music off sets the player volume to 0, and music on sets it to 0.15.
                h.Press(Keys.Right);
                h.Press(Keys.Enter);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Options" }, h.Running());
                var options = h.Screen<OptionsScreen>("Options");

                h.Press(Keys.A);
                Assert.False(Game.soundOn);
                Assert.Equal("Sound FX: Off", options.menuEntries[0].EntryText);
                Assert.Equal(0f, GameHarness.DefaultCategoryVolume());
                h.Press(Keys.A);
                Assert.True(Game.soundOn);
                Assert.Equal(1f, GameHarness.DefaultCategoryVolume());

                h.Press(Keys.Right);
                h.Press(Keys.A);
                Assert.False(Game.musicOn);
                Assert.Equal(0f, MediaPlayer.Volume);
                h.Press(Keys.A);
                Assert.Equal(0.15f, MediaPlayer.Volume, 3);

                // The third entry opens How To Play. Escape, and then pad B, each go back one
                // screen.
                h.Press(Keys.Right);
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "How To Play" }, h.Running());

                h.Press(Keys.Escape);
                h.Seconds(1.1);
                Assert.Equal(new[] { "Options" }, h.Running());
                h.PressPad(VirtualPad.B);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainMenu" }, h.Running());
            }
        }

        [Fact]
        public void OpeningOptionsWithThePadLeavesSoundOn()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "MainMenu");
                // DPadRight is held across two frames before release. Opening options with pad A
                // is expected not to toggle the first entry as well, so sound stays on.
                h.Pad.Button(VirtualPad.DPadRight, true);
                h.Frames(2);
                h.Pad.Button(VirtualPad.DPadRight, false);
                h.PressPad(VirtualPad.A);
                h.Seconds(1.1);

                Assert.Equal(new[] { "Options" }, h.Running());
                Assert.True(Game.soundOn);
            }
        }

        [Fact]
        public void CharacterSelectGirlGoesToTrialAndTheGameUsesHerSprites()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "CharacterSelect");
                // Right selects the girl, stored as isBoyorGirl false, and A moves on to the trial
                // screen. There, two Rights and A start the main game, whose player keeps the same
                // choice.
                h.Press(Keys.Right);
                h.Press(Keys.A);
                h.Seconds(1.1);

                Assert.False(GameManager.data.isBoyorGirl);
                Assert.Equal(new[] { "Trial" }, h.Running());

                h.Press(Keys.Right);
                h.Press(Keys.Right);
                h.Press(Keys.A);
                h.Seconds(1.1);
                Assert.Equal(new[] { "MainGame" }, h.Running());
                Assert.False(h.Screen<MainGameScreen>("MainGame").mainPlayer.isBoyorGirl);
            }
        }

        [Fact]
        public void TrialScreenPurchaseAsksToSignInThenStaysInTrial()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "CharacterSelect");
                h.Press(Keys.A);
                h.Seconds(1.1);

                // On the trial screen the first A signs player one in. The second A leaves the
                // game in trial mode on the same screen, and B returns to character select.
                h.Press(Keys.A);
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
                h.Press(Keys.A);
                Assert.True(Guide.IsTrialMode);
                Assert.Equal(new[] { "Trial" }, h.Running());

                h.Press(Keys.B);
                h.Seconds(1.1);
                Assert.Equal(new[] { "CharacterSelect" }, h.Running());
            }
        }

        [Fact]
        public void TrialScreenSignInSignsInPlayerOne()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "CharacterSelect");
                h.Press(Keys.A);
                h.Seconds(1.1);
                // The entry to the right, chosen with A, also signs player one in.
                h.Press(Keys.Right);
                h.Press(Keys.A);
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
            }
        }
    }
}
