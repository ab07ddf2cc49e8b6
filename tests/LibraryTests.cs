/*
 * Exercises the game library through its public calls: screens and transitions, sprites, text,
 * songs and sound cues, polygon, line and pixel collision, movement helpers, the 2D camera, the
 * grid map, skinned model animation, typed-out text, the safe-area window, XML number parsing and
 * save data. Tests that need a graphics device, content or audio run inside a GameHarness that
 * each using block disposes. Drawing tests render into a pixel buffer 1280 wide and measure the
 * visible part with the Drawn helper. Private fields are reached through GameHarness.Get and Set.
 * The pure math tests run without a harness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;
using XNALibrary;

namespace Tests
{
    /// <summary>
    /// The library's uses, through its public calls, with the game's GameManager in place.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Screen that counts its LoadContent and Update calls and records each Draw call in a
        /// static list, so a test can see which hooks the manager calls and in what order. The list
        /// is shared by every instance, so a test must clear it before drawing.
        /// </summary>
        class CountingScreen : Screen
        {
            public int Loads, Updates;
            /// <summary>
            /// Writes the protected state field directly, so a screen can be added in any starting
            /// state; popup marks it as a popup for the manager.
            /// </summary>
            public CountingScreen(ScreenState state, bool popup = false) { currentScreenState = state; IsPopup = popup; }
            public override void LoadContent() { Loads++; }
            /// <summary>
            /// base.Update still runs, so the manager's transition logic moves this screen along.
            /// </summary>
            public override void Update(GameTime gameTime) { Updates++; base.Update(gameTime); }
            public static List<Screen> Drawn = new List<Screen>();
            public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch) { Drawn.Add(this); }
        }

        /// <summary>
        /// Builds a GameTime with zero total time and the given elapsed time, which is the amount
        /// the tested updates advance by.
        /// </summary>
        static GameTime Elapsed(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Finds the bounding box of every pixel with nonzero alpha. Index i maps to x = i % 1280
        /// and y = i / 1280, so index 6410 is (10, 5). Left and top start past the screen and right
        /// at -1, so a buffer with no visible pixel returns Rectangle.Empty. Right and bottom are
        /// inclusive, hence the +1: a single pixel gives a 1 by 1 rectangle.
        /// </summary>
        static Rectangle Drawn(Color[] pixels)
        {
            int left = 1280, top = 720, right = -1, bottom = -1;
            for (int i = 0; i < pixels.Length; i++)
                if (pixels[i].A > 0)
                {
                    int x = i % 1280, y = i / 1280;
                    left = Math.Min(left, x); right = Math.Max(right, x);
                    top = Math.Min(top, y); bottom = Math.Max(bottom, y);
                }
            return right < 0 ? Rectangle.Empty : new Rectangle(left, top, right - left + 1, bottom - top + 1);
        }

        [Fact]
        public void ScreensAreAddedSwappedReplacedAndTransitioned()
        {
            using (var h = new GameHarness())
            {
                // GameManager.screens is the game's own manager, so these screens sit alongside
                // the ones the game already holds.
                var screens = GameManager.screens;
                var first = new CountingScreen(Screen.ScreenState.Startup);
                var second = new CountingScreen(Screen.ScreenState.Active);
                screens.AddScreen("first", first);
                screens.AddScreen("second", second);
                // Adding a screen loads it once and hands it the manager. A Startup screen begins
                // transitioning on, while one added as Active is expected to be Hidden until it is
                // shown.
                Assert.Equal(1, first.Loads);
                Assert.Same(screens, first.ScreenManager);
                Assert.Equal(Screen.ScreenState.TransitionOn, first.CurrentScreenState);
                Assert.Equal(Screen.ScreenState.Hidden, second.CurrentScreenState);

                // Half a second moves the transition halfway. With a one-second transition the
                // position is 0.5 and the alpha is 255 × 0.5 = 127.5, truncated to 127. The hidden
                // second screen gets no Update.
                screens.Update(Elapsed(0.5));
                Assert.Equal(0, second.Updates);
                Assert.Equal(0.5f, first.TransitionPosition, 3);
                Assert.Equal(127, first.TransitionAlpha);
                // Another 0.6 seconds passes the full second, so the transition ends and the
                // screen becomes Active.
                screens.Update(Elapsed(0.6));
                Assert.Equal(Screen.ScreenState.Active, first.CurrentScreenState);

                // A swap starts the outgoing screen's off transition and the incoming screen's on
                // transition together; 1.1 seconds finishes both.
                screens.SwapScreen("first", "second");
                Assert.Equal(Screen.ScreenState.TransitionOff, first.CurrentScreenState);
                Assert.Equal(Screen.ScreenState.TransitionOn, second.CurrentScreenState);
                screens.Update(Elapsed(1.1));
                Assert.Equal(Screen.ScreenState.Hidden, first.CurrentScreenState);
                Assert.Equal(Screen.ScreenState.Active, second.CurrentScreenState);

                var popup = new CountingScreen(Screen.ScreenState.Hidden, popup: true);
                screens.AddScreen("popup", popup);
                // With a popup as the target, the screen below becomes CoveredBy rather than
                // Hidden, and the popup is updated on the next Update.
                screens.SwapScreen("second", "popup", 0);
                Assert.Equal(Screen.ScreenState.CoveredBy, second.CurrentScreenState);
                screens.Update(Elapsed(0.1));
                Assert.Equal(1, popup.Updates);

                var replacement = new CountingScreen(Screen.ScreenState.Active);
                // Replacing a screen under the same name loads the new screen.
                screens.ReplaceScreen("second", "second", replacement);
                Assert.Equal(1, replacement.Loads);
                // A swap to an unknown name throws KeyNotFoundException, and adding under a name
                // already in use throws ArgumentException, so names must be unique.
                Assert.Throws<KeyNotFoundException>(() => screens.SwapScreen("second", "missing"));
                Assert.Throws<ArgumentException>(() => screens.AddScreen("first", new CountingScreen(Screen.ScreenState.Hidden)));

                // A TopMost screen is drawn over the others, wherever it was added.
                var manager = new ScreenManager(h.Game);
                var top = new CountingScreen(Screen.ScreenState.Startup) { TopMost = true };
                var under = new CountingScreen(Screen.ScreenState.Startup);
                manager.AddScreen("top", top);
                manager.AddScreen("under", under);
                // Drawn is static, so it is cleared first. The top screen was added before the
                // other yet comes last in the list, so it is drawn over it. Null batches are
                // passed because CountingScreen.Draw does not use them.
                CountingScreen.Drawn.Clear();
                manager.Draw(null, null);
                Assert.Equal(new Screen[] { under, top }, CountingScreen.Drawn);
            }
        }

        [Fact]
        public void ScreenShownDuringAnUpdatePassStartsOnTheNextFrame()
        {
            using (var h = new GameHarness())
            {
                // The screen to be shown is added before the screen that shows it, and another
                // screen follows, so the swap happens in the middle of the manager's update pass.
                var later = new CountingScreen(Screen.ScreenState.Hidden);
                GameManager.screens.AddScreen("later", later);
                var shower = new ShowingScreen();
                GameManager.screens.AddScreen("shower", shower);
                // Set to Active after adding, so that ShowingScreen's first Update performs the
                // swap.
                shower.CurrentScreenState = Screen.ScreenState.Active;
                GameManager.screens.AddScreen("last", new CountingScreen(Screen.ScreenState.Hidden));
                GameManager.screens.ReplaceScreen("later", "later", later);

                // On the first pass, shower swaps itself out for later. Later starts transitioning
                // on but gets no Update in that frame; it is updated on the next pass.
                GameManager.screens.Update(Elapsed(0.1));
                Assert.Equal(Screen.ScreenState.TransitionOn, later.CurrentScreenState);
                Assert.Equal(0, later.Updates);
                GameManager.screens.Update(Elapsed(0.1));
                Assert.Equal(1, later.Updates);
            }
        }

        /// <summary>
        /// Screen whose Update swaps itself for "later" while Active, without calling base.Update.
        /// The swap moves it to TransitionOff, so it swaps only once.
        /// </summary>
        class ShowingScreen : Screen
        {
            public override void Update(GameTime gameTime)
            {
                if (currentScreenState == ScreenState.Active)
                    ScreenManager.SwapScreen("shower", "later");
            }
        }

        [Fact]
        public void SlideInAndOutOffsetsByTheSquareOfTheRemainingProgress()
        {
            var final = new Vector2(640, 360);
            // At transition position 0.5, a screen sliding on sits 64 pixels up and left of its
            // final place, and one sliding off sits 128 pixels down and right. A finished on
            // transition, or an Active screen, sits exactly at its final place.
            Assert.Equal(final - new Vector2(64, 64), TransitionEffect.slideInAndOut(final, 0.5f, Screen.ScreenState.TransitionOn));
            Assert.Equal(final + new Vector2(128, 128), TransitionEffect.slideInAndOut(final, 0.5f, Screen.ScreenState.TransitionOff));
            Assert.Equal(final, TransitionEffect.slideInAndOut(final, 1f, Screen.ScreenState.TransitionOn));
            Assert.Equal(final, TransitionEffect.slideInAndOut(final, 0f, Screen.ScreenState.Active));
        }

        [Fact]
        public void SpriteLoadsPositionsScalesAndAnimates()
        {
            using (var h = new GameHarness())
            {
                var still = new Sprite("Water002");
                still.LoadContent(GameManager.content);
                // Origin is the centre of the 32-pixel texture. With scale 2 and Position (100,
                // 100), SpriteRect starts at 100 − 16 × 2 = 68 and is 64 wide.
                Assert.Equal(32, still.Width);
                Assert.Equal(new Vector2(16, 16), still.Origin);
                still.Scale = new Vector2(2);
                still.Position = new Vector2(100, 100);
                Assert.Equal(new Rectangle(68, 68, 64, 64), still.SpriteRect);
                // Updating a still sprite keeps its whole texture, and no animation keeps its tint.
                still.Update(Elapsed(0.5));
                Assert.Equal(new Rectangle(68, 68, 64, 64), still.SpriteRect);
                still.PlayAnimation("none");
                Assert.Equal(Color.White, still.Tint);

                // 12 frames of 200 at 4 frames a second.
                var sun = new Sprite(@"MainGameScreen\sun", 1, 12, 200, 200, 12, 4);
                sun.LoadContent(GameManager.content);
                Assert.Equal(200, sun.Width);
                // 0.5 seconds at 4 frames a second is two frames, so FrameRect starts at 2 × 200 =
                // 400. After 2.75 more seconds the total of 3.25 seconds is 13 frames, which wraps
                // past the twelfth to frame 1.
                sun.Update(Elapsed(0.5));
                Assert.Equal(new Rectangle(400, 0, 200, 200), sun.FrameRect);
                sun.Update(Elapsed(2.75));
                Assert.Equal(1, (int)sun.CurrFrame);

                // Play(1, false) is expected to run one loop. After 3.4 more seconds, 13.6 frames,
                // no loops remain and the sprite holds its last frame, 11.
                sun.Play(1, false);
                sun.Update(Elapsed(2.9));
                sun.Update(Elapsed(0.5));
                Assert.Equal(0, sun.LoopNumber);
                Assert.Equal(11, (int)sun.CurrFrame);

                // Glow runs from frame 4 with a red tint and wraps before 8. From 4, 1.25 seconds
                // is five frames: 5, 6, 7, back to 4, then 5.
                sun.AddAnimation("glow", 4, 8, true, Color.Red);
                sun.PlayAnimation("glow", -1);
                Assert.True(sun.IsAnimationPlaying("glow"));
                Assert.Equal(Color.Red, sun.Tint);
                sun.Update(Elapsed(1.25));
                Assert.Equal(5, (int)sun.CurrFrame);
                // Playing "none" ends the animation and restores the white tint and the full
                // range, FrameStop 12.
                sun.PlayAnimation("none");
                Assert.Equal(Color.White, sun.Tint);
                Assert.Equal(12, sun.FrameStop);

                // A stopped sprite stays Stopped through Update.
                sun.Stop();
                sun.Update(Elapsed(1));
                Assert.Equal(Sprite.state.Stopped, sun.SpriteState);
                // A stopped sprite animates again when an animation is played.
                sun.PlayAnimation("glow", -1);
                // Glow restarts at frame 4, and 0.5 seconds is two frames, giving 6.
                sun.Update(Elapsed(0.5));
                Assert.Equal(6, (int)sun.CurrFrame);
            }
        }

        [Fact]
        public void SpriteDrawsInItsOverloads()
        {
            using (var h = new GameHarness())
            {
                var sprite = new Sprite("Water002");
                sprite.LoadContent(GameManager.content);
                sprite.Position = new Vector2(100, 100);
                // Each case pairs a Draw overload with the rectangle it should cover. The plain
                // overloads centre the 32-pixel texture on the point (100 − 16 = 84). The one
                // taking true uses Position as the top-left corner. The rectangle overloads
                // stretch the texture to the given bounds.
                var cases = new List<(Action<SpriteBatch> draw, Rectangle where)>
                {
                    (b => sprite.Draw(b), new Rectangle(84, 84, 32, 32)),
                    (b => sprite.Draw(b, Color.Red), new Rectangle(84, 84, 32, 32)),
                    (b => sprite.Draw(b, true, Color.Red), new Rectangle(100, 100, 32, 32)),
                    (b => sprite.Draw(b, new Vector2(300, 200), Color.Red), new Rectangle(284, 184, 32, 32)),
                    (b => sprite.Draw(b, 10, 20, 50, 60, Color.Red), new Rectangle(10, 20, 50, 60)),
                    (b => sprite.Draw(b, new Rectangle(500, 400, 8, 9), Color.Red), new Rectangle(500, 400, 8, 9)),
                };
                // A sheet of two frames, the first opaque and the second clear: the rectangle
                // overloads draw only the current frame.
                var sheet = new Sprite(1, 2, 1, 1, 2, 0);
                // The texture is assigned directly rather than loaded: 2 by 1 pixels, the left
                // white and the right clear. If the whole texture were stretched, only the left 25
                // of the 50 pixels would show, so the full rectangle proves only the first frame
                // was drawn.
                sheet.texture = new Texture2D(h.Game.GraphicsDevice, 2, 1);
                sheet.texture.SetData(new[] { Color.White, Color.Transparent });
                cases.Add((b => sheet.Draw(b, 10, 20, 50, 60, Color.Red), new Rectangle(10, 20, 50, 60)));
                cases.Add((b => sheet.Draw(b, new Rectangle(500, 400, 8, 9), Color.Red), new Rectangle(500, 400, 8, 9)));
                foreach (var c in cases)
                {
                    // Each case renders alone, so the bounding box holds only that one draw.
                    var pixels = h.Render(() =>
                    {
                        GameManager.spriteBatch.Begin();
                        c.draw(GameManager.spriteBatch);
                        GameManager.spriteBatch.End();
                    });
                    Assert.Equal(c.where, Drawn(pixels));
                }
            }
        }

        [Fact]
        public void TextMeasuresAndDrawsJustifiedRotatedAndScaled()
        {
            using (var h = new GameHarness())
            {
                var text = GameManager.gameText["Arial"];
                // A width greater than the height shows that Measure returns the string's size
                // with width first.
                Vector2 size = text.Measure("Backyard");
                Assert.True(size.X > size.Y);

                // Local helper that renders one draw between Begin and End and returns its
                // bounding box.
                Rectangle Draw(Action draw) => Drawn(h.Render(() =>
                {
                    GameManager.spriteBatch.Begin();
                    draw();
                    GameManager.spriteBatch.End();
                }));

                // With no justification argument, the text centres on the point; the ranges allow
                // a few pixels for glyph edges. Left justification starts at the point and Right
                // ends at it. Passing a justification leaves CurrentJustification at Center.
                var center = Draw(() => text.Draw("Backyard", new Vector2(640, 360), Color.White));
                Assert.InRange(center.Center.X, 636, 644);
                var left = Draw(() => text.Draw("Backyard", new Vector2(640, 360), Color.White, 0f, Text.Justification.Left));
                Assert.InRange(left.Left, 638, 646);
                var right = Draw(() => text.Draw("Backyard", new Vector2(640, 360), Color.White, 0f, Text.Justification.Right));
                Assert.InRange(right.Right, 632, 642);
                Assert.Equal(Text.Justification.Center, text.CurrentJustification);

                // Scale 2 doubles the width to within 4 pixels and keeps right-justified text
                // ending at the point.
                var doubled = Draw(() => text.Draw("Backyard", new Vector2(640, 360), new Vector2(2), Color.White, 0f, Text.Justification.Right));
                Assert.InRange(doubled.Width, right.Width * 2 - 4, right.Width * 2 + 4);
                Assert.InRange(doubled.Right, 632, 642);
                var scaled = Draw(() => text.Draw("Backyard", new Vector2(640, 360), new Vector2(2), Color.White));
                Assert.InRange(scaled.Width, center.Width * 2 - 4, center.Width * 2 + 4);

                // A quarter turn stands the text on end, whichever justification.
                foreach (var justification in new[] { Text.Justification.Left, Text.Justification.Right })
                {
                    // Rotation is checked both with the justification set on the property and with
                    // it passed as an argument.
                    text.CurrentJustification = justification;
                    var turned = Draw(() => text.Draw("Backyard", new Vector2(640, 360), Color.White, MathHelper.PiOver2));
                    Assert.True(turned.Height > turned.Width, justification.ToString());
                    turned = Draw(() => text.Draw("Backyard", new Vector2(640, 360), Color.White, MathHelper.PiOver2, justification));
                    Assert.True(turned.Height > turned.Width, justification.ToString());
                    turned = Draw(() => text.Draw("Backyard", new Vector2(640, 360), Vector2.One, Color.White, MathHelper.PiOver2, justification));
                    Assert.True(turned.Height > turned.Width, justification.ToString());
                }
                // The Text comes from the shared GameManager.gameText, so the Center default is
                // put back.
                text.CurrentJustification = Text.Justification.Center;
            }
        }

        [Fact]
        public void SongsLoadPlayPauseResumeStopAndFade()
        {
            using (var h = new GameHarness())
            {
                var audio = GameManager.audio;
                // Loading under the name "Music" is expected to throw InvalidOperationException
                // even though "Music" plays below. A fade with zero duration throws
                // ArgumentException.
                Assert.Throws<InvalidOperationException>(() => audio.LoadSong("Music", "Misc//Killing Time"));
                Assert.Throws<ArgumentException>(() => audio.FadeSong(0, TimeSpan.Zero));

                // A song loaded under its own name loops from its first play, and plays again
                // after a stop.
                audio.LoadSong("Killing Time", "Misc//Killing Time");
                // Repeating is cleared by hand first, so the next assert shows that PlaySong
                // turned it on.
                MediaPlayer.IsRepeating = false;
                audio.PlaySong("Killing Time");
                Assert.True(MediaPlayer.IsRepeating);
                // Stopping and then playing again checks that a stopped song can restart.
                audio.StopSong();
                audio.PlaySong("Killing Time");
                Assert.True(audio.IsSongActive);

                audio.PlaySong("Music");
                Assert.True(audio.IsSongActive);
                Assert.True(MediaPlayer.IsRepeating);
                audio.PauseSong();
                Assert.True(audio.IsSongPaused);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                audio.ResumeSong();
                Assert.False(audio.IsSongPaused);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                // The fade is linear over its duration. From 1 toward 0 across 2 seconds, 0.5
                // seconds takes off 0.5 / 2 = 0.25, leaving 0.75. Cancelling with Source puts back
                // the volume the fade began at; cancelling with Target jumps straight to the
                // fade's goal.
                audio.MusicVolume = 1f;
                audio.FadeSong(0f, TimeSpan.FromSeconds(2));
                audio.Update(Elapsed(0.5));
                Assert.Equal(0.75f, audio.MusicVolume, 2);
                audio.CancelFade(FadeCancelOptions.Source);
                Assert.Equal(1f, audio.MusicVolume, 2);
                audio.FadeSong(0.2f, TimeSpan.FromSeconds(2));
                audio.CancelFade(FadeCancelOptions.Target);
                Assert.Equal(0.2f, audio.MusicVolume, 2);
                // A 1-second fade given 3 seconds stops at its target, 0.6, and does not go past
                // it.
                audio.FadeSong(0.6f, TimeSpan.FromSeconds(1));
                audio.Update(Elapsed(3));
                Assert.Equal(0.6f, audio.MusicVolume, 2);

                audio.StopSong();
                Assert.False(audio.IsSongActive);
            }
        }

        [Fact]
        public void SoundsPlayAtPositionsStopAndFreeTheirSlots()
        {
            using (var h = new GameHarness())
            {
                var audio = GameManager.audio;
                // The private playingSounds array is read to count occupied slots. Update(0) runs
                // first so slots of finished sounds are freed and the count is a stable baseline.
                var slots = GameHarness.Get<SoundCue[]>(audio, "playingSounds");
                audio.Update(Elapsed(0));
                int before = slots.Count(s => s != null);

                SoundCue cue = audio.PlaySound("Bee", new Vector3(10, 20, 0));
                Assert.True(audio.IsSoundPlaying(cue));
                Assert.Equal(new Vector3(10, 20, 0), cue.Position);
                // Apply3D moves the cue to the new position.
                audio.Apply3D(cue, new Vector3(30, 0, 0));
                Assert.Equal(new Vector3(30, 0, 0), cue.Position);
                Assert.Equal(before + 1, slots.Count(s => s != null));

                audio.StopSound(cue);
                Assert.True(cue.IsStopped());
                audio.PlaySound("Heart");
                // StopAllSounds stops the cues, and the next Update empties their slots, leaving
                // none. A null cue counts as not playing.
                audio.StopAllSounds();
                audio.Update(Elapsed(0));
                Assert.Equal(0, slots.Count(s => s != null));
                Assert.False(audio.IsSoundPlaying(null));

                // The Default category's volume is read back from the audio engine through the
                // harness.
                audio.SoundVolumeAll("Default", 0.25f);
                Assert.Equal(0.25f, GameHarness.DefaultCategoryVolume());
            }
        }

        [Fact]
        public void SoundCueLoadsPlaysPausesAndResumes()
        {
            using (var h = new GameHarness())
            {
                var bank = GameHarness.Get<SoundBank>(GameManager.audio, "soundBank");
                // A cue made with only a position is not playing, and stopping it before a sound
                // is loaded is expected not to throw. LoadSound prepares it from the sound bank
                // held in the audio manager's private field. Play takes the listener used for 3D
                // positioning.
                var cue = new SoundCue(new Vector3(5, 0, 0));
                Assert.False(cue.IsPlaying());
                cue.Stop();
                cue.LoadSound(bank, "Fill");
                Assert.True(cue.IsPrepared());
                cue.Update();
                cue.Play(new AudioListener());
                Assert.True(cue.IsPlaying());
                cue.Pause();
                Assert.True(cue.IsPaused());
                cue.Resume();
                Assert.True(cue.IsPlaying());
                cue.Stop();
                // Dispose runs after Stop, and IsDisposed then reports it.
                cue.Dispose();
                Assert.True(cue.IsDisposed());
            }
        }

        /// <summary>
        /// Builds an axis-aligned rectangle as a four-point polygon with corners top-left,
        /// top-right, bottom-right, bottom-left.
        /// </summary>
        static Polygon2D Box(float left, float top, float right, float bottom)
        {
            return new Polygon2D(new Vector2(left, top), new Vector2(right, top), new Vector2(right, bottom), new Vector2(left, bottom));
        }

        [Fact]
        public void PolygonsCollideNowInTheFutureAndGoToTheirCollision()
        {
            var still = Box(100, 100, 200, 200);
            Assert.True(Collision.PolygonCollision(still, Box(150, 150, 250, 250)));
            Assert.False(Collision.PolygonCollision(still, Box(300, 100, 400, 200)));

            var mover = Box(0, 120, 50, 180);
            // The mover spans x 0 to 50 and the still box starts at 100. A move of 20 ends at 70
            // and misses; a move of 60 ends at 110 and overlaps. With both moving, 0–50 shifted 20
            // becomes 20–70 and 80–130 shifted −20 becomes 60–110, which overlap.
            Assert.False(Collision.PolygonFutureCollison(still, mover, new Vector2(20, 0)));
            Assert.True(Collision.PolygonFutureCollison(still, mover, new Vector2(60, 0)));
            Assert.True(Collision.PolygonFutureCollison(mover, Box(80, 120, 130, 180), new Vector2(20, 0), new Vector2(-20, 0)));

            // GoToCollision returns how far the mover gets before contact. The gap is 100 − 50 =
            // 50, so X lands just under 50 and Y is 0.
            Vector2 go = Collision.PolygonGoToCollision(still, mover, new Vector2(100, 0), 1);
            Assert.InRange(go.X, 47, 50);
            Assert.Equal(0, go.Y);
            // Both moving: the second comes toward the first, so they meet sooner.
            Vector2 meet = Collision.PolygonGoToCollision(mover, Box(200, 120, 250, 180), new Vector2(100, 0), new Vector2(-100, 0), 0);
            // Closing at 100 + 100 = 200 per step across a gap of 200 − 50 = 150, they meet at
            // 0.75 of the step, so the mover goes 75.
            Assert.InRange(meet.X, 73, 75);
            // Nothing in the way within the one step: no collision to go to.
            Assert.Equal(Vector2.Zero, Collision.PolygonGoToCollision(still, mover, new Vector2(20, 0), 1));
            // With each moving 10, the closing distance of 20 falls short of the 150 gap, so the
            // result is also Zero.
            Assert.Equal(Vector2.Zero, Collision.PolygonGoToCollision(mover, Box(200, 120, 250, 180), new Vector2(10, 0), new Vector2(-10, 0), 0));
        }

        [Fact]
        public void LinesCrossAndPointsLieInPolygons()
        {
            // The two diagonals of a square cross. Separate parallel diagonals do not, and neither
            // do two horizontal parallel lines. A vertical and a horizontal line through (5, 5) do
            // cross.
            Assert.True(Collision.LineCross(0, 0, 10, 10, 0, 10, 10, 0));
            Assert.False(Collision.LineCross(0, 0, 10, 10, 20, 0, 30, 10));
            Assert.False(Collision.LineCross(0, 0, 10, 0, 0, 5, 10, 5));
            Assert.True(Collision.LineCross(5, 0, 5, 10, 0, 5, 10, 5));

            var box = Box(100, 100, 200, 200);
            Assert.True(Collision.PointInPolygon(new Vector2(150, 150), box));
            Assert.False(Collision.PointInPolygon(new Vector2(250, 150), box));
            // A polygon of two points is a line with no inside, so no point lies within it.
            Assert.False(Collision.PointInPolygon(new Vector2(150, 150), new Polygon2D(new[] { new Vector2(0, 0), new Vector2(300, 300) })));
        }

        [Fact]
        public void PolygonMovesScalesAndTurnsAboutItsCenter()
        {
            var box = Box(0, 0, 10, 10);
            // Center is the mean of the points, for the box and for a two-point polygon alike.
            Assert.Equal(new Vector2(5, 5), box.Center);
            Assert.Equal(new Vector2(5, 5), new Polygon2D(new Vector2(0, 0), new Vector2(10, 10)).Center);
            // After Update, each point is scaled about the centre and moved by Position. Corner
            // (0, 0) is (−5, −5) from the centre; doubled it is (−10, −10); added to the centre
            // plus Position, (105, 5), it gives (95, −5).
            box.Position = new Vector2(100, 0);
            box.Scale = new Vector2(2);
            box.Update(new GameTime());
            Assert.Equal(new Vector2(95, -5), box.Points[0]);
            box.Scale = Vector2.One;
            // Rotation is in degrees. A turn of 90 takes the corner's offset (−5, −5) to (5, −5),
            // so at scale 1 MovePoints puts it at (110, 0).
            box.Rotation = 90;
            box.MovePoints();
            Assert.Equal(110, box.Points[0].X, 3);
            Assert.Equal(0, box.Points[0].Y, 3);
        }

        [Fact]
        public void SpritesCollidePixelByPixel()
        {
            using (var h = new GameHarness())
            {
                var a = new Sprite("Water002");
                var b = new Sprite("Water002");
                a.LoadContent(GameManager.content);
                b.LoadContent(GameManager.content);
                // Each copy is 32 pixels wide and centred on its Position, so at 100 and 120 they
                // overlap from 104 to 116 in x. Flipping one still leaves opaque pixels
                // overlapping. At 140 the boxes span 84–116 and 124–156 and cannot touch.
                a.Position = new Vector2(100, 100);
                b.Position = new Vector2(120, 110);
                Assert.True(Collision.PerPixelCollision(a, b));
                b.Effect = SpriteEffects.FlipHorizontally;
                Assert.True(Collision.PerPixelCollision(a, b));
                b.Position = new Vector2(140, 100);
                Assert.False(Collision.PerPixelCollision(a, b));
            }
        }

        [Fact]
        public void MovementFacesTurnsAndMovesTowardTargets()
        {
            // The angle convention puts Pi toward positive X: facing a target on the +X axis gives
            // Pi, moving along Pi by 2 gives X = 2, and Pi/2 maps to (0, 1).
            Assert.Equal(MathHelper.Pi, Movement.FaceTarget(Vector2.Zero, new Vector2(10, 0)), 4);
            Vector2 up = Movement.DirToVector(MathHelper.PiOver2);
            Assert.Equal(0, up.X, 4);
            Assert.Equal(1, up.Y, 4);
            Assert.Equal(2, Movement.MoveDirection(MathHelper.Pi, 2).X, 4);

            // TurnToTarget turns the current angle by the given step toward the target's angle, so
            // from 0 it moves to 0.1.
            Assert.Equal(0.1f, Movement.TurnToTarget(Vector2.Zero, new Vector2(10, -1), 0, 0.1f), 4);
            // The shorter way round: from -3 toward about 3, a small turn backwards.
            float turned = Movement.TurnToTarget(Vector2.Zero, new Vector2(9.9f, -1.411f), -3f, 0.1f);
            // From −3 the shorter way runs below −Pi, so the step is subtracted, −3 − 0.1 = −3.1,
            // and the result is not wrapped back into range.
            Assert.Equal(-3.1f, turned, 4);

            // MoveTarget returns a step of the given length toward the target and stores the
            // facing it used in the static Movement.dir, here Pi. IsAtTarget is true when the
            // distance, 3, is within the tolerance: 5 passes, 2 fails.
            Vector2 step = Movement.MoveTarget(Vector2.Zero, new Vector2(10, 0), 3);
            Assert.Equal(3, step.X, 4);
            Assert.Equal(MathHelper.Pi, Movement.dir, 4);
            Assert.True(Movement.IsAtTarget(Vector2.Zero, new Vector2(3, 0), 5));
            Assert.False(Movement.IsAtTarget(Vector2.Zero, new Vector2(3, 0), 2));
        }

        [Fact]
        public void Camera2DTransformShowsItsView()
        {
            using (var h = new GameHarness())
            {
                // The two moves add up, 300 + 100 and 40 + 10, giving (400, 50). View is a 1280 by
                // 720 rectangle at Position.
                var camera = new Camera2D(1f, new Vector2(0, 0), 0f);
                camera.Move(new Vector2(300, 40), true);
                camera.Move(new Vector2(100, 10), false);
                Assert.Equal(new Vector2(400, 50), camera.Position);
                Assert.Equal(new Rectangle(400, 50, 1280, 720), camera.View);

                // Transform maps world to screen, so the view's top-left corner lands on the
                // origin.
                Vector2 topLeft = Vector2.Transform(new Vector2(camera.View.Left, camera.View.Top), camera.Transform);
                Assert.Equal(Vector2.Zero, topLeft);
                camera.Rotation = MathHelper.Pi;
                // After Rotation is set to Pi, the assertion expects (640, 360) to map to its
                // offset from Position, (640 − 400, 360 − 50).
                Vector2 turned = Vector2.Transform(new Vector2(640, 360), camera.Transform);
                Assert.Equal(new Vector2(240, 310), turned);
            }
        }

        [Fact]
        public void MapKeepsCellsBoundsTraversabilityAndNeighbours()
        {
            // Map(3, 3) holds indices 0 to 2, so (2, 2) is inside and (3, 0) is not. Adding at
            // index 3 throws a plain Exception, and Assert.Throws matches that exact type. A cell
            // added with 0 is not traversable, one never added, (1, 1), is, and an index off the
            // map is not.
            var map = new Map(3, 3);
            map.AddGridCell(new Vector2(10, 0), 0, 1, 0);
            map.AddGridCell(new Vector2(0, 10), 1, 0, 1);
            Assert.Throws<Exception>(() => map.AddGridCell(Vector2.Zero, 0, 3, 0));

            Assert.True(map.IsInMap(2, 2));
            Assert.False(map.IsInMap(3, 0));
            Assert.False(map.IsTraversable(0, 1));
            Assert.True(map.IsTraversable(1, 1));
            Assert.False(map.IsTraversable(-1, 0));

            // Around (1, 1), the cell Up is the one added with position (10, 0), and the cell Left
            // has traversibility 1. Up from (1, 0) throws IndexOutOfRangeException; Down from
            // outside the map throws a plain Exception.
            Assert.Equal(new Vector2(10, 0), map.AdjacentCellUp(1, 1).position);
            Assert.Equal(1, map.AdjacentCellLeft(1, 1).traversibility);
            Assert.Throws<IndexOutOfRangeException>(() => map.AdjacentCellUp(1, 0));
            Assert.Throws<Exception>(() => map.AdjacentCellDown(5, 5));

            // From the corner (0, 0), two traversable neighbours come back, the first with
            // position X 10.
            var around = map.AdjacentTraversableCells(0, 0).ToList();
            Assert.Equal(2, around.Count);
            Assert.Equal(10, around[0].position.X);
        }

        [Fact]
        public void ModelAnimationPlaysKeyframesIntoBoneWorldAndSkinTransforms()
        {
            // There are two bones: a root, marked by parent −1, and an arm parented to it. The
            // arm's bind pose lifts it 1 in Y and its inverse bind pose undoes that, so each skin
            // transform is the inverse bind pose times the world transform.
            var bind = new List<Matrix> { Matrix.Identity, Matrix.CreateTranslation(0, 1, 0) };
            var inverse = new List<Matrix> { Matrix.Identity, Matrix.CreateTranslation(0, -1, 0) };
            var skin = new ModelSkinningData(bind, inverse, new List<int> { -1, 0 }, new Dictionary<string, int> { { "root", 0 }, { "arm", 1 } });
            // The root moves to (2, 0, 0) at 0.5 seconds and the arm to (0, 3, 0) at 1 second, in
            // a 2-second clip.
            var keyframes = new List<ModelKeyframe>
            {
                new ModelKeyframe(0, TimeSpan.FromSeconds(0.5), Matrix.CreateTranslation(2, 0, 0)),
                new ModelKeyframe(1, TimeSpan.FromSeconds(1), Matrix.CreateTranslation(0, 3, 0)),
            };
            var player = new ModelAnimationPlayer();
            player.AddModelAnimation("wave", new ModelAnimation(skin, TimeSpan.FromSeconds(2), keyframes));
            player.StartAnimation("wave");

            // At 0.6 seconds only the root keyframe has passed, so the root world is (2, 0, 0).
            // The arm world is its bind pose after the root, (2, 1, 0), and the inverse bind pose
            // takes 1 off Y, so both skin translations are (2, 0, 0).
            player.Update(TimeSpan.FromSeconds(0.6), Matrix.Identity);
            Assert.Equal(new Vector3(2, 0, 0), player.skinTransforms[0].Translation);
            Assert.Equal(new Vector3(2, 0, 0), player.skinTransforms[1].Translation);

            // At 1.1 seconds the arm keyframe applies and the root transform adds (0, 0, 5): the
            // arm world is (0, 3, 0) + (2, 0, 0) + (0, 0, 5) = (2, 3, 5), and minus 1 in Y it is
            // (2, 2, 5).
            player.Update(TimeSpan.FromSeconds(0.5), Matrix.CreateTranslation(0, 0, 5));
            Assert.Equal(new Vector3(2, 2, 5), player.skinTransforms[1].Translation);

            // Past the end the clip loops back to its bind pose.
            player.Update(TimeSpan.FromSeconds(1), Matrix.Identity);
            // 1.1 + 1 = 2.1 seconds wraps to 0.1, before the first keyframe, so the root is back
            // at identity.
            Assert.Equal(Vector3.Zero, player.skinTransforms[0].Translation);

            // A stopped animation ignores Update, so the new root transform leaves the skin
            // transforms as they were.
            player.StopAnimation("wave");
            player.Update(TimeSpan.FromSeconds(0.6), Matrix.CreateTranslation(9, 9, 9));
            Assert.Equal(Vector3.Zero, player.skinTransforms[0].Translation);
        }

        [Fact]
        public void TypedOutTextWaitsThenTypesOneCharacterAtATime()
        {
            using (var h = new GameHarness())
            {
                var effect = new TypedOutTextEffect();
                effect.AddTimeSpan(TimeSpan.FromSeconds(1));
                effect.AddText("Hi there", TimeSpan.FromSeconds(0.8), new Vector2(640, 100), TypedOutTextEffect.Justification.center);
                // The shown strings are read from the private displayedText list, where the text
                // added second sits at index 1.
                var shown = GameHarness.Get<List<string>>(effect, "displayedText");

                // The 1-second wait comes first, so nothing shows at 0.5 seconds. At 1.1 seconds
                // the text has had 0.1 seconds; 0.8 seconds over eight characters is 0.1 each, so
                // "H" shows. Three steps of 0.11 make 0.43 seconds and four characters, "Hi t",
                // the space counting as one. Twenty more steps finish the text, and it stays
                // whole.
                effect.Update(Elapsed(0.5));
                Assert.Equal("", shown[1]);
                effect.Update(Elapsed(0.6));
                Assert.Equal("H", shown[1]);
                for (int i = 0; i < 3; i++)
                    effect.Update(Elapsed(0.11));
                Assert.Equal("Hi t", shown[1]);
                for (int i = 0; i < 20; i++)
                    effect.Update(Elapsed(0.11));
                Assert.Equal("Hi there", shown[1]);
                // FormatString drops the comma, the space and the full stop.
                Assert.Equal("Hithere", effect.FormatString("Hi, there."));

                var font = GameManager.gameText["Arial"].Font;
                // AdjustForCenter returns half the measured size, so the text drawn at x 640
                // centres there.
                Assert.Equal(font.MeasureString("Hi") / 2, effect.AdjustForCenter("Hi", font));
                var pixels = h.Render(() =>
                {
                    GameManager.spriteBatch.Begin();
                    effect.DrawText(font, GameManager.spriteBatch, Color.White);
                    GameManager.spriteBatch.End();
                });
                Assert.InRange(Drawn(pixels).Center.X, 636, 644);
            }
        }

        [Fact]
        public void SafeAreaWindowDrawsItsBordersAndButtonAndXmlHelpersWork()
        {
            using (var h = new GameHarness())
            {
                // The window draws borders along the safe area: pixels on its left edge at
                // mid-height and on its top edge at mid-width are visible, while the screen centre
                // stays clear. Each index is y × 1280 + x.
                var pixels = h.Render(() => GameManager.screens.window.Draw(GameManager.spriteBatch, Color.White));
                var safe = GameManager.screens.safeArea;
                Assert.True(pixels[360 * 1280 + safe.Left].A > 0);
                Assert.True(pixels[safe.Top * 1280 + 640].A > 0);
                Assert.Equal(0, pixels[360 * 1280 + 640].A);

                // ReadFloat3 reads three numbers separated by spaces as X, Y and Z.
                Assert.Equal(new Vector3(1, 2.5f, -3), XNAXML.ReadFloat3("1 2.5 -3"));
                // The same, where the decimal separator is a comma.
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                // The culture is switched and then restored in finally, so a failed assert does
                // not leave the German culture in place for later tests.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try { Assert.Equal(new Vector3(1, 2.5f, -3), XNAXML.ReadFloat3("1 2.5 -3")); }
                finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

                var image = new Sprite("Water002");
                image.LoadContent(GameManager.content);
                image.Position = new Vector2(50, 50);
                // After Update, the button's private collisionRect matches the image's SpriteRect.
                var button = new Button(image, new Vector2(50, 50));
                button.Update();
                Assert.Equal(image.SpriteRect, GameHarness.Get<Rectangle>(button, "collisionRect"));
            }
        }

        [Fact]
        public void DeviceManagerSavesAndLoadsGameDataPerGamertag()
        {
            using (var h = new GameHarness())
            {
                var devices = GameManager.devices;
                // At first no storage device is chosen and no warning is due; ShowStorageDevice
                // for player one selects one.
                Assert.False(devices.HasSelectedStorageDevice());
                Assert.False(devices.ShouldShowWarningScreen());
                devices.ShowStorageDevice(PlayerIndex.One);
                Assert.True(devices.HasSelectedStorageDevice());

                // Saves under the same container are kept per gamertag, so each load returns its
                // own data. A gamertag that was never saved loads default data with unlockedLevel
                // 0.
                devices.SaveGame(new GameData { unlockedLevel = 5, currLevel = 2, isBoyorGirl = true }, "LibraryTest", "Alice");
                devices.SaveGame(new GameData { unlockedLevel = 1 }, "LibraryTest", "Bob");
                GameData alice = devices.LoadGame("LibraryTest", "Alice");
                Assert.Equal(5, alice.unlockedLevel);
                Assert.Equal(2, alice.currLevel);
                Assert.True(alice.isBoyorGirl);
                Assert.Equal(1, devices.LoadGame("LibraryTest", "Bob").unlockedLevel);
                Assert.Equal(0, devices.LoadGame("LibraryTest", "Carol").unlockedLevel);
            }
        }
    }
}
