/*
 * Checks that the game's content loads. Each test starts the game through GameHarness, whose
 * constructor runs Initialize and the first frame, then reads assets through the shared
 * GameManager.content. The first test asks for every texture, font, song, clip, particle effect
 * and sound cue listed here and expects each to come back usable. The second pins the pixel sizes
 * of two sprite sheets and the backyard. Each harness sits in a using block, so its Dispose resets
 * the static purchase, sign-in and sound state before the next test.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using Xunit;
using XNALibrary;

namespace Tests
{
    public class ContentTests
    {
        /// <summary>
        /// Every texture name as the code gives it.
        /// </summary>
        static readonly string[] Textures =
        {
            "Campaign End//Talk 6a", "Campaign End//Talk 6b", "Campaign End//Talk 6c", "Campaign End//Talk 6d", "Campaign End//Talk 7",
            "Campaign Intro//Skip", "Campaign Intro//Talk 1", "Campaign Intro//Talk 2", "Campaign Intro//Talk 3", "Campaign Intro//Talk 4",
            "Campaign Intro//Talk 5", "Campaign Intro//kitchen", "CharacterSelect//Choose a Character", "ChooseLevelScreen//Choose a Level",
            "ChooseLevelScreen//ant", "ChooseLevelScreen//bee", "ChooseLevelScreen//crossed out", "ChooseLevelScreen//grasshopper",
            "ChooseLevelScreen//question mark", "Credits//Credits", "Exit", "How To Play//How To Play", "LevelWonScreen//You did it",
            "MainGameScreen//Insects//Grasshopper", "MainGameScreen//Insects//Grasshopper dead", "MainGameScreen//Insects//ant",
            "MainGameScreen//Insects//ant shadow", "MainGameScreen//Insects//bee", "MainGameScreen//Insects//bee shadow",
            "MainGameScreen//Insects//hopper shadow", "MainGameScreen//Obstacles//back of fort", "MainGameScreen//Obstacles//fountain",
            "MainGameScreen//Obstacles//front of fort", "MainGameScreen//Player//ammoChip", "MainGameScreen//Player//boy hit",
            "MainGameScreen//Player//boy shadow", "MainGameScreen//Player//boy walking back", "MainGameScreen//Player//boy walking front",
            "MainGameScreen//Player//boy walking profile", "MainGameScreen//Player//girl hit", "MainGameScreen//Player//girl walking back",
            "MainGameScreen//Player//girl walking front", "MainGameScreen//Player//girl walking profile", "MainGameScreen//Player//healthChip",
            "MainGameScreen//Player//left arm side", "MainGameScreen//Player//right arm side", "MainGameScreen//heart",
            @"MainGameScreen\Obstacles\end fence", @"MainGameScreen\Obstacles\new pool", @"MainGameScreen\Obstacles\sandbox bottom",
            @"MainGameScreen\Obstacles\sandbox top", @"MainGameScreen\Obstacles\swingset", @"MainGameScreen\Obstacles\tree",
            @"MainGameScreen\Obstacles\tree 14", @"MainGameScreen\Obstacles\tree bee hive", @"MainGameScreen\ammo meter",
            @"MainGameScreen\backyard", @"MainGameScreen\fence", @"MainGameScreen\fill", @"MainGameScreen\grasshopper plant",
            @"MainGameScreen\life meter", @"MainGameScreen\sky", @"MainGameScreen\sky middle", @"MainGameScreen\sun",
            "MainMenuScreen//Main Menu", "MainMenuScreen//black strip", "MainMenuScreen//gun", "Options//Options", "Pause//Pause",
            "PressA", "Title//Title Page", "Trial//Trial mode", "Water002", "You Died//You Died", "HorizontalBorder", "VerticleBorder"
        };

        [Fact]
        public void EveryAssetThatTheCodeLoadsLoads()
        {
            // The harness is built first, so the game has run Initialize and one frame before
            // GameManager.content is read below.
            using (var h = new GameHarness())
            {
                var content = GameManager.content;
                // Each name is loaded exactly as the code spells it, so both the doubled
                // forward-slash and the backslash separators must resolve. A missing asset makes
                // Load throw a ContentLoadException rather than return null.
                foreach (string name in Textures)
                    Assert.NotNull(content.Load<Texture2D>(name));

                // Fonts and the song use the same Misc folder and doubled-slash form as the
                // texture names.
                Assert.NotNull(content.Load<SpriteFont>("Misc//Arial"));
                Assert.NotNull(content.Load<SpriteFont>("Misc//Hobo"));
                Assert.NotNull(content.Load<Song>("Misc//Killing Time"));
                // The company screen loads the intro clip as its Video (the game's stand-in type).
                Assert.True(h.Screen<Backyard_Battles.CompanyScreen>("Company").companyVideo.Duration > TimeSpan.Zero);
                // A particle effect's release count is read from its XML asset. Trigger adds
                // ReleaseQuantity particles, so a count of zero would release none; a positive
                // value also shows the XML was parsed.
                foreach (string effect in new[] { "MainGameScreen//splash", "MainGameScreen//splat", "MainGameScreen//Obstacles//fountain water" })
                    Assert.True(content.Load<ParticleEffect>(effect).ReleaseQuantity > 0);

                // GameHarness.Get reads the private soundBank field by reflection, walking up the
                // audio manager's base types until one declares it.
                var bank = GameHarness.Get<SoundBank>(GameManager.audio, "soundBank");
                // GetCue is asked for each of the eight cue names, and each must exist in the
                // bank.
                foreach (string cue in new[] { "Bee", "Boy", "Fill", "FountainLoop", "Girl", "GrassHopper", "Heart", "Squirt" })
                    Assert.NotNull(bank.GetCue(cue));
            }
        }

        [Fact]
        public void SheetsHoldTheirFrames()
        {
            using (var h = new GameHarness())
            {
                var sun = GameManager.content.Load<Texture2D>(@"MainGameScreen\sun");
                // The expected size is written as 12 cells of 200 pixels in one row, which gives
                // 2400 by 200.
                Assert.Equal(new Point(12 * 200, 200), new Point(sun.Width, sun.Height));
                var profile = GameManager.content.Load<Texture2D>("MainGameScreen//Player//boy walking profile");
                // The walking profile sheet likewise holds 12 cells of 180 pixels: 2160 wide and
                // 460 high.
                Assert.Equal(new Point(12 * 180, 460), new Point(profile.Width, profile.Height));
                // Only the backyard's width is pinned; its height is left free.
                Assert.Equal(1280, GameManager.content.Load<Texture2D>(@"MainGameScreen\backyard").Width);
            }
        }
    }
}
