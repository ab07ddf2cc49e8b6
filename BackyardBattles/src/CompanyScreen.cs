#region Using Statements
//System

//XNA Framework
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
    /// <summary>
    /// Plays an intro video once, full screen, then swaps to the title screen and starts the music
    /// when playback stops.
    /// </summary>
    public class CompanyScreen : Screen
    {
        public VideoPlayer player;
        public Texture2D companyVideoTexture;
        public Video companyVideo;
        public Rectangle videoRect;

        /// <summary>
        /// This becomes true once the player reports Playing, so a stopped player is not started
        /// again.
        /// </summary>
        bool hasLooped = false;

        public CompanyScreen(ScreenManager screenManager)
            : base()
        {
            this.screenManager = screenManager;
            CurrentScreenState = ScreenState.Startup;
        }

        public override void LoadContent()
        {
            companyVideo = GameManager.content.Load<Video>("Misc//DalvaLin");
            player = new VideoPlayer();
            videoRect = new Rectangle(0, 0, GameManager.screens.screenWidth, GameManager.screens.screenHeight);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // The video is started only while the screen is active and before it has ever played.
            if (currentScreenState == ScreenState.Active && player.State == MediaState.Stopped && !hasLooped)
            {
                player.Play(companyVideo);
            }

            if (player.State == MediaState.Playing)
            {
                hasLooped = true;
            }

            // A stopped player on an active screen means the video has ended.
            if (currentScreenState == ScreenState.Active && player.State == MediaState.Stopped)
            {
                screenManager.SwapScreen("Company", "Title");
                GameManager.audio.PlaySong("Music");
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // The video texture is fetched only while the video is not stopped. Its colour and
            // alpha follow the transition values, so the video fades in and out with the screen.
            if (player.State != MediaState.Stopped)
            {
                companyVideoTexture = player.GetTexture();
                spriteBatch.Draw(companyVideoTexture, videoRect, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
            }

            spriteBatch.End();
        }
    }
}
