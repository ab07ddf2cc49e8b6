/*
 * A timed enemy source: while enabled, it counts down and raises spawnEvent with its position,
 * then waits timeBetweenSpawns (3 seconds) before the next spawn. When the timer runs out and
 * spawnCount is zero or less, it disables itself instead. This class only reads spawnCount.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Backyard_Battles
{
    public class SpawnArea
    {
        public enum SpawnMode
        {
            Spurt,
            Single
        }

        public event spawnDelegate spawnEvent;

        SpawnMode currMode = SpawnMode.Single;

        Vector2 position;
        bool enabled = false;

        public int spawnCount = 20;
        public int maxNumOfEnemies = 5;

        TimeSpan timeBetweenSpawns = TimeSpan.FromSeconds(3);
        /// <summary>
        /// The first spawn comes about 3 seconds after the area is enabled.
        /// </summary>
        TimeSpan timeLeft = TimeSpan.FromSeconds(3);

        #region Constructor


        public SpawnArea(Vector2 pos, SpawnMode mode, int count, int maxEnemies)
        {
            position = pos;
            currMode = mode;

            spawnCount = count;
            maxNumOfEnemies = maxEnemies;
        }

        #endregion

        #region Enable/Disable

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }

        public bool CheckEnabled()
        {
            return enabled;
        }
        #endregion

        public void Update(GameTime gameTime)
        {
            if (enabled)
            {
                timeLeft -= gameTime.ElapsedGameTime;

                // The timer must drop below zero, not just reach it.
                if (timeLeft < TimeSpan.Zero)
                {
                    if (spawnCount > 0)
                    {
                        Spawn();
                        // Resetting to the full interval drops any overshoot from the last frame.
                        timeLeft = timeBetweenSpawns;
                    }
                    else
                    {
                        Disable();
                    }

                }
            }
        }

        public void Spawn()
        {
            // Raising an event with no handlers throws a NullReferenceException, so a handler must
            // be attached before the first spawn.
            spawnEvent(this, EventArgs.Empty, position);
        }
    }
}
