/*
 * Stand-in for XNA's Video and VideoPlayer, which MonoGame's DesktopGL platform does not implement
 * (both throw there). The game compiles this file into its own assembly, where these types take the
 * place of MonoGame's (warning CS0436). A clip is content holding only its length and frame size:
 * the player "plays" it for that length, telling so through State, and each frame is blank.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public class Video
    {
        public TimeSpan Duration { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        internal GraphicsDevice GraphicsDevice;
    }

    public class VideoPlayer
    {
        Video video;
        Texture2D frame;
        readonly Stopwatch clock = new Stopwatch();

        public MediaState State
        {
            get
            {
                if (video != null && clock.Elapsed >= video.Duration)
                    Stop();
                return clock.IsRunning ? MediaState.Playing : MediaState.Stopped;
            }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public void Stop()
        {
            clock.Reset();
        }

        /// <summary>
        /// A blank (black) frame of the clip's size.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (frame == null || frame.Width != video.Width || frame.Height != video.Height)
            {
                frame = new Texture2D(video.GraphicsDevice, video.Width, video.Height);
                Color[] pixels = new Color[video.Width * video.Height];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = Color.Black;
                frame.SetData(pixels);
            }
            return frame;
        }
    }

    /// <summary>
    /// Reads a clip's .xnb: its length in milliseconds, then its width and height (Int32 each).
    /// </summary>
    public class VideoStandInReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            Video video = new Video();
            video.Duration = TimeSpan.FromMilliseconds(input.ReadInt32());
            video.Width = input.ReadInt32();
            video.Height = input.ReadInt32();
            video.GraphicsDevice = ((IGraphicsDeviceService)input.ContentManager.ServiceProvider
                .GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            return video;
        }
    }
}
