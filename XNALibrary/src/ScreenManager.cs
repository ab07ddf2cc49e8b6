/*
 * Keeps named screens in a dictionary and runs Initialize, Update and Draw only on those that are
 * neither Hidden nor CoveredBy. Switching screens only sets ScreenState values. Each screen's own
 * code moves from these states onward. Screens added through AddScreen get a reference back to the
 * manager and load their content at once. LoadContent reads the viewport sizes and creates the
 * safe-area window. TransitionEffect turns a screen's transition progress into a slide offset from
 * its resting position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    public class ScreenManager : GameComponent
    {
        /// <summary>
        /// Static, so every ScreenManager shares the game passed to the most recently built
        /// instance.
        /// </summary>
        static Game game;
        public Rectangle safeArea;
        public Viewport viewPort;
        public SafeAreaWindow window;
        public int screenWidth;
        public int screenHeight;
        public Vector2 screenCenter;

        Dictionary<string, Screen> screens = new Dictionary<string, Screen>();

        public ScreenManager(Game gameParam) : base(gameParam)
        {
            game = gameParam;
        }

        public void LoadContent(ContentManager content)
        {
            // Needs the graphics device to exist. Until this runs, the size fields stay at their
            // default zero values.
            safeArea = game.GraphicsDevice.Viewport.TitleSafeArea;
            viewPort = game.GraphicsDevice.Viewport;
            screenWidth = game.GraphicsDevice.Viewport.Width;
            screenHeight = game.GraphicsDevice.Viewport.Height;
            // Integer division is used, so a 1280x720 viewport gives (640, 360) and an odd width
            // of 1367 gives 683.
            screenCenter = new Vector2(screenWidth / 2, screenHeight / 2);

            foreach (KeyValuePair<string, Screen> kp in screens)
            {
                // Screens added earlier already loaded their content in AddScreen. Any that are
                // not Hidden load it again here.
                if(kp.Value.CurrentScreenState != Screen.ScreenState.Hidden)
                    kp.Value.LoadContent();
            }

            window = new SafeAreaWindow(this);
            window.LoadContent(content);
        }

        public override void Initialize()
        {
            // The base component initializes before the screens do.
            base.Initialize();

            foreach (KeyValuePair<string, Screen> kp in screens)
            {
                kp.Value.Initialize();
            }
        }

        public override void Update(GameTime gameTime)
       {
            // A screen shown during this pass starts running on the next frame, so that it does not
            // also handle the press that showed it.
            List<Screen> runningAtStart = screens.Values.Where(s => s.CurrentScreenState != Screen.ScreenState.Hidden &&
                s.CurrentScreenState != Screen.ScreenState.CoveredBy).ToList();

            for (int i = 0; i < screens.Count; i++)
            {
                // Screens update in the dictionary's enumeration order. ElementAt walks the values
                // again for each index.
                if (screens.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.Hidden &&
                    runningAtStart.Contains(screens.Values.ElementAt(i)) &&
                    screens.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.CoveredBy)
                {
                    screens.Values.ElementAt(i).Update(gameTime);
                }
            }

            base.Update(gameTime);
        }

        public void Draw(SpriteBatch sprBatch, PrimitiveBatch priBatch)
        {
            // The copy keeps the starting order, so index i in the copy still names the screen
            // that was at i before any remove and re-add in this loop; the loop reads the copy.
            Dictionary<String, Screen> screensTemp = new Dictionary<String, Screen>(screens);

           for (int i = 0; i < screens.Count; i++)
            {
                if (screensTemp.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.Hidden &&
                    screensTemp.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.CoveredBy)
                {
                     // A TopMost screen is removed and added back from the copy. A dictionary built
                     // anew has no freed slot for the Add to reuse, so the screen goes to the end.
                     if (screensTemp.Values.ElementAt(i).TopMost)
                    {
                        //reorganising the keyvalue pair

                        screens.Remove(screensTemp.Keys.ElementAt(i));
                        screens = new Dictionary<String, Screen>(screens);
                        screens.Add(screensTemp.Keys.ElementAt(i), screensTemp.Values.ElementAt(i));
                    }

                    else
                    {
                        screensTemp.Values.ElementAt(i).TopMost = false;
                    }
                }
            }
           // Drawing is a second pass over the reordered dictionary, in enumeration order.
           for (int i = 0; i < screens.Count; i++)
           {
               if (screens.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.Hidden &&
                   screens.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.CoveredBy)
               {
                  screens.Values.ElementAt(i).Draw(sprBatch, priBatch);
               }
           }
        }

        public void AddScreen(string name, Screen screen)
        {
            // The back reference is set before LoadContent so the screen can use the manager while
            // loading. A duplicate name makes Dictionary.Add throw after LoadContent has already
            // run.
            screen.ScreenManager = this;
            screen.LoadContent();
            // Only the Startup screen runs from the start; every other screen, UnloadTo ones
            // included, stays hidden until SwapScreen shows it.
            screen.CurrentScreenState = screen.CurrentScreenState == Screen.ScreenState.Startup
                ? Screen.ScreenState.TransitionOn : Screen.ScreenState.Hidden;
            screens.Add(name, screen);
        }

        public void SwapScreen(string fromScreen, string toScreen)
        {
            // A popup leaves the old screen CoveredBy, which Update and Draw skip. Otherwise the
            // old screen starts transitioning off. An unknown name throws KeyNotFoundException.
            if (!screens[toScreen].IsPopup)
                screens[fromScreen].CurrentScreenState = Screen.ScreenState.TransitionOff;

            else
                screens[fromScreen].CurrentScreenState = Screen.ScreenState.CoveredBy;

            screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;

        }

        /// <summary>
        /// Sets the same states as the two-name overload.
        /// </summary>
        public void SwapScreen(string fromScreen, string toScreen, int whosOnTop)
        {
            if (!screens[toScreen].IsPopup)
                screens[fromScreen].CurrentScreenState = Screen.ScreenState.TransitionOff;

            else
                screens[fromScreen].CurrentScreenState = Screen.ScreenState.CoveredBy;

            screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;

        }
        public void ReplaceScreen(string oldScreenName, string newScreenName, Screen newScreen)
        {
            // Removing a name that is not present does nothing. The new screen then loads its
            // content through AddScreen.
            screens.Remove(oldScreenName);
            AddScreen(newScreenName, newScreen);
        }

    }

    public class TransitionEffect
    {
        /// <summary>
        /// The offset shrinks with the square of the remaining progress. At transitionPos 0.5 it is
        /// 0.25, so a screen transitioning on sits 64 pixels up and left of finalPos, and one
        /// transitioning off sits 128 pixels down and right. At 1 the offset is zero. Any other
        /// state returns finalPos unchanged.
        /// </summary>
        public static Vector2 slideInAndOut(Vector2 finalPos, float transitionPos, Screen.ScreenState state)
        {
            float TransitionOffset = (float)Math.Pow(1 - transitionPos, 2);

            // Start at final position
            Vector2 pos = finalPos;
         
            if (state == Screen.ScreenState.TransitionOn)
                // slide onto screen
                pos -= new Vector2(TransitionOffset * 256, TransitionOffset * 256);
            else if (state == Screen.ScreenState.TransitionOff)
                // slide off screen
                pos += new Vector2(TransitionOffset * 512, TransitionOffset * 512);

            return pos;
        }
    }
}
