/*
 * Central game component that builds the screen, input, audio and device managers and registers
 * them with the Game's component list. It publishes them and the shared resources through static
 * fields that the rest of the library reads directly, such as GameManager.spriteBatch,
 * GameManager.input and GameManager.content. A second instance would replace every static field
 * and register a second set of managers. Drawing is handed entirely to the screen manager.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class GameManager : DrawableGameComponent
    {
        #region Managers

        #region Static Managers

        public static ScreenManager screens;
        public static InputManager input;
        public static AudioManager audio;
        public static DeviceManager devices;

        #endregion

        #region Normal Fields

        public static Game game;
        public static SpriteBatch spriteBatch;
        public static PrimitiveBatch primitiveBatch;
        public static ContentManager content;
        public static GraphicsDeviceManager graphics;

        #endregion
        #endregion
        #region Game Global Resources are Listed here

        #region Player Data Object
        public static PlayerData player;
        #endregion
        #region Game Data Object
        public static GameData data;
        #endregion
        #region Text List.
        /// <summary>
        /// Text entries added here before LoadContent runs get their fonts loaded by it. Entries
        /// added later must call Text.LoadContent themselves.
        /// </summary>
        public static Dictionary<string, Text> gameText;
        #endregion
        #endregion
        #region Initialize

        #region Constructor
        public GameManager(Game mainGame, ContentManager contentManager, GraphicsDeviceManager graphicsManager)
            : base(mainGame)
        {
            game = mainGame;
            content = contentManager;
            graphics = graphicsManager;

            player = new PlayerData();

            data = new GameData();

            gameText = new Dictionary<string, Text>();

            //Create the screen manager component.
            screens = new ScreenManager(mainGame);
            // Adding to Game.Components makes the Game call each manager's Initialize and Update
            // itself.
            Game.Components.Add(screens);

            //Create input manager component.
            input = new InputManager(mainGame);
            Game.Components.Add(input);

            //Create audio manager component.
            audio = new AudioManager(mainGame);
            Game.Components.Add(audio);

            //Create Divice manager component.
            devices = new DeviceManager(mainGame);
            Game.Components.Add(devices);
        }
        #endregion
        #region Content
        protected override void LoadContent()
        {
            // The SpriteBatch and PrimitiveBatch need the graphics device, which exists by the
            // time LoadContent runs but not yet in the constructor.
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            primitiveBatch = new PrimitiveBatch(graphics.GraphicsDevice);

            // Screens load before the text fonts, and both use the shared content manager.
            screens.LoadContent(content);

            foreach (KeyValuePair<string, Text> text in gameText)
            {
                text.Value.LoadContent();
            }

            base.LoadContent();
        }
        #endregion
        #endregion
        #region UPDATE AND DRAW

        //Update from the base DrawableGameComponent is suppressed
        //in place of the more flexible ScreenManager Update method.

        public override void Draw(GameTime gameTime)
        {
            // The shared batches are passed in; Text and SafeAreaWindow also draw through
            // GameManager.spriteBatch.
            screens.Draw(spriteBatch, primitiveBatch);
            base.Draw(gameTime);
        }

        #endregion
    }
}
