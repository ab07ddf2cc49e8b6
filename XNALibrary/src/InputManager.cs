/*
 * Reads the keyboard and the four gamepads once a frame and keeps the previous frame's states, so
 * that a press (down this frame, up the last) can be told from a hold. Thumbstick positions are
 * given in screen direction: right and down are positive. A timed stick direction answers true on
 * the frame the stick is first pushed past the threshold that way, then again each time the repeat
 * interval passes while it stays pushed, so a held stick steps through a menu at a steady pace.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public class InputManager : GameComponent, IInputManager
    {
        const int MaxPlayers = 4;
        const float StickThreshold = 0.5f;
        static readonly TimeSpan StickRepeatInterval = TimeSpan.FromSeconds(0.4);

        enum StickDirection { Up, Down, Left, Right }

        KeyboardState keyboardState;
        KeyboardState lastKeyboardState;
        GamePadState[] gamePads = new GamePadState[MaxPlayers];
        GamePadState[] lastGamePads = new GamePadState[MaxPlayers];

        /// <summary>
        /// Indexed [player, stick (0 left, 1 right), direction]: how long the stick has been pushed
        /// that way since it last fired, or null while it is not pushed that way.
        /// </summary>
        TimeSpan?[, ,] stickHeld = new TimeSpan?[MaxPlayers, 2, 4];
        bool[, ,] stickFired = new bool[MaxPlayers, 2, 4];

        public KeyboardState KeyboardState
        {
            get { return keyboardState; }
        }

        public GamePadState[] GamePads
        {
            get { return gamePads; }
        }

        public InputManager(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            lastKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();

            for (int player = 0; player < MaxPlayers; player++)
            {
                lastGamePads[player] = gamePads[player];
                gamePads[player] = GamePad.GetState((PlayerIndex)player);

                for (int stick = 0; stick < 2; stick++)
                {
                    Vector2 position = ThumbStickPosition((PlayerIndex)player, stick == 1);
                    UpdateTimedStick(player, stick, StickDirection.Up, position.Y < -StickThreshold, gameTime.ElapsedGameTime);
                    UpdateTimedStick(player, stick, StickDirection.Down, position.Y > StickThreshold, gameTime.ElapsedGameTime);
                    UpdateTimedStick(player, stick, StickDirection.Left, position.X < -StickThreshold, gameTime.ElapsedGameTime);
                    UpdateTimedStick(player, stick, StickDirection.Right, position.X > StickThreshold, gameTime.ElapsedGameTime);
                }
            }

            base.Update(gameTime);
        }

        void UpdateTimedStick(int player, int stick, StickDirection direction, bool pushed, TimeSpan elapsed)
        {
            int d = (int)direction;
            TimeSpan? held = stickHeld[player, stick, d];

            if (!pushed)
            {
                stickHeld[player, stick, d] = null;
                stickFired[player, stick, d] = false;
            }
            else if (held == null)
            {
                stickHeld[player, stick, d] = TimeSpan.Zero;
                stickFired[player, stick, d] = true;
            }
            else if (held.Value + elapsed >= StickRepeatInterval)
            {
                stickHeld[player, stick, d] = held.Value + elapsed - StickRepeatInterval;
                stickFired[player, stick, d] = true;
            }
            else
            {
                stickHeld[player, stick, d] = held.Value + elapsed;
                stickFired[player, stick, d] = false;
            }
        }

        #region Keyboard

        public bool keyPressed(Keys key)
        {
            return keyboardState.IsKeyDown(key) && lastKeyboardState.IsKeyUp(key);
        }

        public bool isKeyDown(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        public bool isHoldingKey(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        #endregion

        #region Gamepad buttons

        public bool ButtonPressed(PlayerIndex player, Buttons button)
        {
            return gamePads[(int)player].IsButtonDown(button) && lastGamePads[(int)player].IsButtonUp(button);
        }

        public bool IsButtonDown(PlayerIndex player, Buttons button)
        {
            return gamePads[(int)player].IsButtonDown(button);
        }

        #endregion

        #region Thumbsticks

        /// <summary>
        /// The right stick when rightStick is true, else the left, with y pointing down the screen.
        /// </summary>
        public Vector2 ThumbStickPosition(PlayerIndex player, bool rightStick)
        {
            GamePadThumbSticks sticks = gamePads[(int)player].ThumbSticks;
            Vector2 stick = rightStick ? sticks.Right : sticks.Left;
            return new Vector2(stick.X, -stick.Y);
        }

        public float ThumbStickPositionX(PlayerIndex player, bool rightStick)
        {
            return ThumbStickPosition(player, rightStick).X;
        }

        public float ThumbStickPositionY(PlayerIndex player, bool rightStick)
        {
            return ThumbStickPosition(player, rightStick).Y;
        }

        public bool ThumbStickTimedUp(PlayerIndex player, bool rightStick)
        {
            return stickFired[(int)player, rightStick ? 1 : 0, (int)StickDirection.Up];
        }

        public bool ThumbStickTimedDown(PlayerIndex player, bool rightStick)
        {
            return stickFired[(int)player, rightStick ? 1 : 0, (int)StickDirection.Down];
        }

        public bool ThumbStickTimedLeft(PlayerIndex player, bool rightStick)
        {
            return stickFired[(int)player, rightStick ? 1 : 0, (int)StickDirection.Left];
        }

        public bool ThumbStickTimedRight(PlayerIndex player, bool rightStick)
        {
            return stickFired[(int)player, rightStick ? 1 : 0, (int)StickDirection.Right];
        }

        /// <summary>
        /// The left stick.
        /// </summary>
        public bool ThumbStickTimedLeft(PlayerIndex player)
        {
            return ThumbStickTimedLeft(player, false);
        }

        public bool ThumbStickTimedRight(PlayerIndex player)
        {
            return ThumbStickTimedRight(player, false);
        }

        #endregion
    }
}
