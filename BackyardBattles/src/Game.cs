/*
 * Hosts the game: sets a 1280 by 720 back buffer, adds a GameManager and a gamer services
 * component, and in Initialize registers fonts, audio, music and every named screen before calling
 * base.Initialize. The screen names registered here are the keys that screens pass to SwapScreen
 * and ReplaceScreen. Added components are updated and drawn through base.Update and base.Draw, so
 * this class's own Update and Draw only clear the frame and hand off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Storage;

using XNALibrary;

namespace Backyard_Battles
{
    public class Game : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Static, so any screen can read or flip these without a reference to the game.
        /// </summary>
        public static bool soundOn = true;
        public static bool musicOn = true;

        GameManager gameMan;

        GamerServicesComponent gamerComponent;

        public Game()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Screen coordinates elsewhere assume this size; for example, (640, 360) is the
            // centre.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            gameMan = new GameManager(this, Content, graphics);

            Components.Add(gameMan);

            gamerComponent = new GamerServicesComponent(this);

            Components.Add(gamerComponent);
        }

        protected override void Initialize()
        {
            // Registered before base.Initialize, which initializes the added components and then
            // loads content, so these entries already exist by then.
            GameManager.gameText.Add("Arial", new Text(@"Misc//Arial"));
            GameManager.gameText.Add("Hobo", new Text(@"Misc//Hobo"));

            GameManager.audio.XACTProjectName("Backyard Battles sound");
            GameManager.audio.LoadSong("Music", @"Misc//Killing Time");

            GameManager.audio.MusicVolume = 0.15f;

            GameManager.screens.AddScreen("Company", new CompanyScreen(GameManager.screens));
            GameManager.screens.AddScreen("Title", new TitleScreen(GameManager.screens));
            GameManager.screens.AddScreen("Campaign Intro", new CampaignIntro(GameManager.screens));
            GameManager.screens.AddScreen("Campaign End", new CampaignEnd(GameManager.screens));

            GameManager.screens.AddScreen("MainGame", new MainGameScreen(GameManager.screens));
            GameManager.screens.AddScreen("MainMenu", new MainMenuScreen(GameManager.screens));
            GameManager.screens.AddScreen("Credits", new CreditsScreen(GameManager.screens));
            GameManager.screens.AddScreen("Options", new OptionsScreen(GameManager.screens));
            GameManager.screens.AddScreen("How To Play", new HowToPlayScreen(GameManager.screens));
            GameManager.screens.AddScreen("CharacterSelect", new CharacterSelectScreen(GameManager.screens));
            GameManager.screens.AddScreen("ChooseLevel", new ChooseLevelScreen(GameManager.screens));

            GameManager.screens.AddScreen("LevelWon", new LevelWonScreen(GameManager.screens));

            GameManager.screens.AddScreen("Pause", new PauseScreen(GameManager.screens));

            GameManager.screens.AddScreen("Trial", new TrialScreen(GameManager.screens));
            GameManager.screens.AddScreen("TrialMain", new TrialScreenMain(GameManager.screens));
            GameManager.screens.AddScreen("Death", new DeathScreen(GameManager.screens));

            GameManager.screens.AddScreen("Confirm", new ConfirmationScreen(GameManager.screens));

            // Starts with only the first level unlocked, so ChooseLevelScreen lets the player
            // select only entry 0.
            GameManager.data.unlockedLevel = 0;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The frame is cleared to black before the components draw over it.
            GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }
    }
}
