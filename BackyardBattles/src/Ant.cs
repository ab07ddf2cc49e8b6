using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace Backyard_Battles
{
    public class Ant
    {
        #region Activities Enumerator

        public enum Activities
        {
            fleeing,
            attacking,
            dead
        }
        #endregion

        public Sprite image = new Sprite("MainGameScreen//Insects//ant", 1, 5, 150, 80, 5, 10);
        public Sprite shadow = new Sprite("MainGameScreen//Insects//ant shadow");

        Vector2 position = new Vector2(640, 360);
        public float depth = 10;
        float health = 3;

        Player myEnemy;

        TimeSpan timeDead;
        float deathAlpha = 255;
        TimeSpan allottedDeathTime = TimeSpan.FromSeconds(3);

        public bool isActive = false;

        public Activities currentlyDoing = Activities.attacking;

        Random rand = new Random();

        #region Constructor

        public Ant(Player mainPlayer, Vector2 spawnPoint)
        {
            myEnemy = mainPlayer;
            position = spawnPoint;

            isActive = true;

            image.Scale = new Vector2(0.8f);
            shadow.Scale = new Vector2(0.4f);
        }


        /// <summary>
        /// Loads the sprites.
        /// </summary>
        public virtual void LoadContent(ContentManager content)
        {
            image.LoadContent(content);
            shadow.LoadContent(content);
        }

        #endregion

        #region Update

        public virtual void Update(GameTime gameTime)
        {
            // sets depth
            float Z = (position.Y - 371) / 351;

            depth = MathHelper.Lerp(0, 10, Z);

            image.Update(gameTime);

            if (currentlyDoing == Activities.attacking)
            {
                Attack();
            }

            if (currentlyDoing == Activities.fleeing)
            {
                Flee();
            }

            if (currentlyDoing == Activities.dead)
            {
                Dead();               

                timeDead += gameTime.ElapsedGameTime;
            }

        }


        /// <summary>
        /// Makes the ant flee from the player when the player gets too close.
        /// </summary>
        public void Flee()
        {
            Vector2 playerPos = myEnemy.position + new Vector2(0, 120);

            if ((position - playerPos).Length() > 100)
            {
                currentlyDoing = Activities.attacking;
            }
        }


        /// <summary>
        /// Handles the attack.
        /// </summary>
        public virtual void Attack()
        {
            // Get the player's real position.
            Vector2 playerPos = myEnemy.position + new Vector2(0, 120 * (image.Scale.X * 2));

            // Randomizes the attack position so it doesn't look so uniform.
            Vector2 attackPosition = new Vector2(rand.Next(30) - 15, 0) * (image.Scale * 2);

            // Moves the ant a random distance of up to two units
            // (this is for speed variance)
            position = Movement.MoveTarget(position, (playerPos + attackPosition), (float)rand.NextDouble() * 2);

            // Changes direction of the ant's sprite.
            if (position.X - playerPos.X <= 0)
            {
                image.Effect = SpriteEffects.FlipHorizontally;
            }
            else
            {
                image.Effect = SpriteEffects.None;
            }

            // This checks if the ant is in close to the player or not. 
            if (Movement.IsAtTarget(position, playerPos, 1) && (depth - myEnemy.depth < 0.5f))
            {
                myEnemy.TakeHit(10);

                currentlyDoing = Activities.fleeing;
            }
        }


        /// <summary>
        /// Return the position relative to the screen.
        /// </summary>
        public Vector2 AbsolutePosition()
        {
            return position;
        }

        #endregion

        #region Collision Handling

        /// <summary>
        /// Handles when an enemy was hit by a bullet.
        /// </summary>
        public void TakeHit()
        {
            // Handle an ant's death.
            if (health > 1) health--;
            else
            {
                health = 0;
                currentlyDoing = Activities.dead;

                image.fps = 0;
            }
        }

        /// <summary>
        /// Manage the enemy when he is dead.
        /// </summary>
        public void Dead()
        {
            deathAlpha = ((float)Math.Sin(timeDead.TotalSeconds * 6f) * 125f) + 125f;

            if (timeDead > allottedDeathTime)
            {
                isActive = false;
            }
        }


        #endregion
        #region Draw

        public virtual void Draw(SpriteBatch spriteBatch, Color color)
        {
            image.Depth = 10 - depth;
            shadow.Depth = image.Depth + 0.1f;

            if (currentlyDoing != Activities.dead)
                image.Scale = new Vector2(MathHelper.Lerp(.35f, .5f, depth / 10));
            else
                image.Scale = new Vector2(-MathHelper.Lerp(.35f, .5f, depth / 10));

            image.Draw(spriteBatch, position, new Color(color, (byte)deathAlpha));

            shadow.Draw(spriteBatch, position + new Vector2(0, 5 * image.Scale.X), new Color(color, (byte)deathAlpha));
        }

        #endregion
    }
}
