/*
 * Base class for one game screen that keeps a state and a transition position between 0 and 1.
 * Update moves the position up while the state is TransitionOn and down while it is TransitionOff,
 * and switches to Active or Hidden once the matching end is reached. TransitionAlpha turns the
 * position into a byte alpha for drawing. The other virtual hooks are empty for subclasses to
 * override.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    public abstract class Screen
    {
        protected ScreenManager screenManager;
        
        public enum ScreenState
        {
            Active, Hidden, TransitionOn, TransitionOff, CoveredBy, Startup, UnloadTo
        }

        private bool isPopup = false;

        public bool IsPopup
        {
            get { return isPopup; }
            protected set { isPopup = value; }
        }

        private bool topMost = false;

        public bool TopMost
        {
            get { return topMost; }
            set { topMost = value; }
        }

        public ScreenManager ScreenManager 
        { 
            get { return screenManager; } 
            set { screenManager = value; }
        }

        /// <summary>
        /// Update only moves a screen while the state is TransitionOn or TransitionOff, so a screen
        /// stays Hidden until its state is set.
        /// </summary>
        protected ScreenState currentScreenState = ScreenState.Hidden;

        public ScreenState CurrentScreenState
        {
            get { return currentScreenState; }
            set { currentScreenState = value; }
        }
        
        /// <summary>
        /// Reaching 1 ends a TransitionOn as Active, and reaching 0 ends a TransitionOff as Hidden.
        /// </summary>
        protected float transitionPosition = 0;

        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }

        protected byte transitionAlpha = 0;

        public byte TransitionAlpha
        {
            // Read fresh from transitionPosition each time, so a position of 0.5 gives
            // (byte)127.5, which is 127.
            get { return (byte)(transitionPosition * 255); }
        }

        /// <summary>
        /// Time for the position to climb from 0 to 1: at one second, a 16 ms frame adds about
        /// 0.016.
        /// </summary>
        protected TimeSpan transitionOnTime = TimeSpan.FromSeconds(1);

        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            set { transitionOnTime = value; }
        }
        protected TimeSpan transitionOffTime = TimeSpan.FromSeconds(1);

        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            set { transitionOffTime = value; }
        }

        public Screen()
        {

        }

        public Screen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }

        public virtual void LoadContent()
        {
           
        }

        public virtual void Initialize()
        {

        }

        public virtual void HandleInput()
        {

        }

        public virtual void Update(GameTime gameTime)
        {
            // A screen that finishes fading in here is already Active when the TransitionOff check
            // runs, so that check skips it.
            if (currentScreenState == ScreenState.TransitionOn)
            {
                if (UpdateTransition(gameTime, 1))
                    currentScreenState = ScreenState.TransitionOn;
                else
                    currentScreenState = ScreenState.Active;
            }
            if (currentScreenState == ScreenState.TransitionOff)
            {
                if (UpdateTransition(gameTime, -1))
                    currentScreenState = ScreenState.TransitionOff;
                else
                    currentScreenState = ScreenState.Hidden;
            }
        }

        /// <summary>
        /// Steps the position toward 1 or 0 and returns true while the end is not reached. With the
        /// default one-second off time, 250 ms elapsed and position 0.2, the step gives -0.05,
        /// which is clamped to 0, and the method returns false.
        /// </summary>
        private bool UpdateTransition(GameTime gameTime, int direction)
        {
            if (direction < 0)
                direction = -1;
            else
                direction = 1;

            if(direction == 1)
                transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOnTime.TotalMilliseconds) * direction;
            if (direction == -1)
                transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOffTime.TotalMilliseconds) * direction;

            // Clamping keeps the position within 0 to 1, so the byte cast in TransitionAlpha stays
            // between 0 and 255.
            if ((direction == -1 && transitionPosition <= 0) || (direction == 1 && transitionPosition >= 1))
            {
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        public virtual void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
        }

        /// <summary>
        /// Allows for the reset of any values or reinitialize any variables used within 
        /// the game state. 
        /// </summary>
        public virtual void Reset()
        {

        }

    }
}
