/*
 * Checks the input manager, menus, a first-person camera and drawing through the same harness.
 * Each test sets keys or virtual pad axes, runs frames, and compares GameManager.input queries, a
 * menu's selected entry, the camera position or rendered pixels with expected values. The drawing
 * tests read back a frame 1280 pixels wide and use Differing to count the pixels in boxes that
 * differ from a background colour.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using XNALibrary;
using Backyard_Battles;

namespace Tests
{
    public class InputAndDrawTests
    {
        [Fact]
        public void HeldKeyMovesAMenuSelectionOnce()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "MainMenu");
                // Holding Right with a count of 20 must move the selection to entry 1 only, not
                // further.
                h.Press(Keys.Right, 20);
                Assert.Equal(1, h.Screen<MainMenuScreen>("MainMenu").selectedEntry);
            }
        }

        [Fact]
        public void HeldStickStepsAMenuAgainOnlyAfterTheInterval()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "MainMenu");
                var menu = h.Screen<MainMenuScreen>("MainMenu");

                // A full push right steps the menu at once; the selection stays at entry 1 through
                // 21 frames and reaches 2 by frame 27, so the repeat interval falls between those
                // frames.
                h.Pad.Axis(VirtualPad.LeftX, 1);
                h.Frames(3);
                Assert.Equal(1, menu.selectedEntry);
                h.Frames(18);
                Assert.Equal(1, menu.selectedEntry);
                h.Frames(6);
                Assert.Equal(2, menu.selectedEntry);

                // Releasing for two frames and then pushing left steps back at once, without
                // waiting for the interval.
                h.Pad.Axis(VirtualPad.LeftX, 0);
                h.Frames(2);
                h.Pad.Axis(VirtualPad.LeftX, -1);
                h.Frames(3);
                Assert.Equal(1, menu.selectedEntry);
            }
        }

        [Fact]
        public void StickYIsInScreenDirectionAndTheFlagPicksTheRightStick()
        {
            using (var h = new GameHarness())
            {
                // A LeftY of +1 reads as more than 0.9 and counts as a timed down, not up; false
                // picks the left stick and true the right stick, whose Y stays 0.
                h.Pad.Axis(VirtualPad.LeftY, 1);
                h.Pad.Axis(VirtualPad.RightX, -1);
                h.Frames(1);
                Assert.True(GameManager.input.ThumbStickPositionY(PlayerIndex.One, false) > 0.9f);
                Assert.Equal(0f, GameManager.input.ThumbStickPositionY(PlayerIndex.One, true));
                Assert.True(GameManager.input.ThumbStickPosition(PlayerIndex.One, true).X < -0.9f);
                Assert.True(GameManager.input.ThumbStickTimedDown(PlayerIndex.One, false));
                Assert.False(GameManager.input.ThumbStickTimedUp(PlayerIndex.One, false));
                Assert.True(GameManager.input.ThumbStickTimedLeft(PlayerIndex.One, true));

                // Held, it does not fire again before the interval.
                h.Frames(1);
                Assert.False(GameManager.input.ThumbStickTimedDown(PlayerIndex.One, false));
            }
        }

        [Fact]
        public void ButtonsAndKeysArePressedOnceAndHeldWhileDown()
        {
            using (var h = new GameHarness())
            {
                // Held for two frames, Space no longer counts as pressed but is held and down; the
                // pad's X button is likewise down but not pressed.
                h.Hold(Keys.Space);
                h.Pad.Button(VirtualPad.X, true);
                h.Frames(2);
                Assert.False(GameManager.input.keyPressed(Keys.Space));
                Assert.True(GameManager.input.isHoldingKey(Keys.Space));
                Assert.True(GameManager.input.isKeyDown(Keys.Space));
                Assert.False(GameManager.input.ButtonPressed(PlayerIndex.One, Buttons.X));
                Assert.True(GameManager.input.IsButtonDown(PlayerIndex.One, Buttons.X));
                Assert.True(GameManager.input.KeyboardState.IsKeyDown(Keys.Space));

                // Releasing Space and holding it again for one frame gives a fresh press.
                h.Release(Keys.Space);
                h.Pad.Button(VirtualPad.X, false);
                h.Frames(1);
                Assert.False(GameManager.input.isHoldingKey(Keys.Space));
                Assert.False(GameManager.input.IsButtonDown(PlayerIndex.One, Buttons.X));
                h.Hold(Keys.Space);
                h.Frames(1);
                Assert.True(GameManager.input.keyPressed(Keys.Space));
                h.Release(Keys.Space);
            }
        }

        [Fact]
        public void FPSCameraMovesAndTurnsFromInput()
        {
            using (var h = new GameHarness())
            {
                // The camera starts at z 10 and looks at the origin.
                var camera = new FPSCamera3D(h.Game.GraphicsDevice.Viewport, new Vector3(0, 0, 10), Vector3.Zero);

                h.Hold(Keys.Up);
                h.Frames(1);
                camera.HandleInput(GameManager.input);
                // One frame of Up moves the camera exactly 1/15 of a unit toward negative z.
                Assert.Equal(new Vector3(0, 0, 10 - 1f / 15), camera.Position);

                h.Release(Keys.Up);
                h.Hold(Keys.Right);
                h.Frames(1);
                camera.HandleInput(GameManager.input);
                // Right moves the camera 1/15 along positive x, to four decimal places.
                Assert.Equal(1f / 15, camera.Position.X, 4);
                h.Release(Keys.Right);

                // The left stick moves as the keys do: pushed right and up, right and forward.
                h.Pad.Axis(VirtualPad.LeftX, 1);
                h.Pad.Axis(VirtualPad.LeftY, -1);
                h.Frames(2);
                Vector3 start = camera.Position;
                camera.HandleInput(GameManager.input);
                h.Pad.Axis(VirtualPad.LeftX, 0);
                h.Pad.Axis(VirtualPad.LeftY, 0);
                Assert.True(camera.Position.X > start.X);
                Assert.True(camera.Position.Z < start.Z);

                // Turning right with the right stick: the next step forward heads to the right too.
                h.Pad.Axis(VirtualPad.RightX, 1);
                h.Frames(2);
                camera.HandleInput(GameManager.input);
                h.Pad.Axis(VirtualPad.RightX, 0);
                h.Hold(Keys.Up);
                h.Frames(2);
                Vector3 before = camera.Position;
                camera.HandleInput(GameManager.input);
                Assert.True(camera.Position.X > before.X);
                Assert.True(camera.Position.Z < before.Z);
            }
        }

        /// <summary>
        /// Counts the pixels in box that differ from background, indexing the array in rows of
        /// 1280; the box must lie inside the frame, or the index runs into the next row or past the
        /// array's end.
        /// </summary>
        static int Differing(Color[] pixels, Rectangle box, Color background)
        {
            int count = 0;
            for (int y = box.Top; y < box.Bottom; y++)
                for (int x = box.Left; x < box.Right; x++)
                    if (pixels[y * 1280 + x] != background)
                        count++;
            return count;
        }

        [Fact]
        public void PauseAndConfirmMenusDrawTheirEntries()
        {
            using (var h = new GameHarness())
            {
                h.Show("Company", "Pause");
                var pause = h.Screen("Pause");
                var pixels = h.Render(() => pause.Draw(GameManager.spriteBatch, GameManager.primitiveBatch));
                // The background colour is sampled at (640, 100).
                Color background = pixels[100 * 1280 + 640];
                // Entries are tested at x 350, 640 and 930 (350 + 290 i), each in a 60 by 20 box
                // from y 430 that must hold more than 50 differing pixels; a box at (200, 200)
                // must hold none.
                for (int i = 0; i < 3; i++)
                    Assert.True(Differing(pixels, new Rectangle(350 + 290 * i - 30, 430, 60, 20), background) > 50);
                Assert.Equal(0, Differing(pixels, new Rectangle(200, 200, 60, 20), background));

                h.Show("Pause", "Confirm");
                var confirm = h.Screen("Confirm");
                pixels = h.Render(() => confirm.Draw(GameManager.spriteBatch, GameManager.primitiveBatch));
                background = pixels[100 * 1280 + 640];
                // The confirm menu's two entries are tested at x 495 and 785.
                for (int i = 0; i < 2; i++)
                    Assert.True(Differing(pixels, new Rectangle(495 + 290 * i - 30, 430, 60, 20), background) > 50);
            }
        }

        [Fact]
        public void PolygonDrawnThroughPrimitiveBatchPutsItsLinesOnTheScreen()
        {
            using (var h = new GameHarness())
            {
                var polygon = new Polygon2D(new Vector2(100, 100), new Vector2(300, 100), new Vector2(300, 200), new Vector2(100, 200));
                // Drawn with offset (10, 20), the rectangle's edges move to x 110 and 310 and to y
                // 120 and 220.
                var pixels = h.Render(() => polygon.Draw(GameManager.primitiveBatch, new Vector2(10, 20), Color.White));

                // A 3 by 3 box at the middle of each edge must hold a drawn pixel, while the box
                // from (150, 140) to (250, 200) must stay transparent, so only the outline is
                // drawn.
                foreach (var edge in new[] { new Point(210, 120), new Point(310, 170), new Point(210, 220), new Point(110, 170) })
                    Assert.True(Differing(pixels, new Rectangle(edge.X - 1, edge.Y - 1, 3, 3), Color.Transparent) > 0, edge.ToString());
                Assert.Equal(0, Differing(pixels, new Rectangle(150, 140, 100, 60), Color.Transparent));
            }
        }
    }
}
