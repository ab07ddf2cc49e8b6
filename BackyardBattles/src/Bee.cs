/*
 * Bee is a flying enemy that traces a figure-eight of offsets around a base position, then after a
 * countdown flies at the player, strikes once and goes back to wandering. Update runs a state
 * machine over Activities. Wandering moves wanderPos along path1. Attacking moves position and
 * depth toward the player. Dying drops the bee to the ground with one chance to raise heartEvent.
 * Dead blinks the bee and then clears isActive. The drawn location is always position plus
 * wanderPos, and LoadContent must run before Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using XNALibrary;

namespace Backyard_Battles
{
    /// <summary>
    /// Carries the ground height and depth of a falling bee when Die raises heartEvent, so the
    /// handler can place the heart on the same ground line.
    /// </summary>
    public class GroundHeight : EventArgs
    {
        public float groundHeight, depth;

        public GroundHeight(float height, float depth)
        {
            groundHeight = height;
            this.depth = depth;
        }
    }


    public class Bee
    {

        public enum Activities
        {
            wandering,
            attacking,
            dying,
            dead
        }

        public event dropHeart heartEvent;
        /// <summary>
        /// Limits Die to raising heartEvent at most once per bee.
        /// </summary>
        bool heartDropped;

        public bool isActive;
        public Sprite image;
        Sprite shadow;
        Vector2 position;
        public float depth;
        /// <summary>
        /// Offset from position along path1; when the bee leaves wandering, it is added into
        /// position and reset to zero.
        /// </summary>
        Vector2 wanderPos;
        float health;
        Player myEnemy;
        SoundCue myCue;
        /// <summary>
        /// Offsets relative to position; the negative-x and positive-x loops both pass through the
        /// origin, which gives a figure-eight.
        /// </summary>
        List<Vector2> path1;
        float groundHeight;
        Vector2 wayPoint;
        int pathPos;
        float attackDistance;
        TimeSpan timeDead;
        float deathAlpha;
        TimeSpan allottedDeathTime;
        TimeSpan timeBetweenAttack;
        /// <summary>
        /// Countdown to the next attack. It starts at 10 seconds and is reset to 10 to 29 seconds
        /// after each hit.
        /// </summary>
        TimeSpan timeLeft;
        
        public Activities currentlyDoing;

        Random rand;

        public Bee(Player mainPlayer, Vector2 spawnPoint)
        {
        heartDropped = false;
            image = new Sprite("MainGameScreen//Insects//bee", 1, 5, 80, 60, 5, 50);
            shadow = new Sprite("MainGameScreen//Insects//bee shadow");
            position = new Vector2(640, 360);
            depth = 0.28f;
            health = 5;
            path1 = new List<Vector2>();
            attackDistance = 2000;
            deathAlpha = 255;
            allottedDeathTime = TimeSpan.FromSeconds(3);
            timeLeft = TimeSpan.FromSeconds(10);
            isActive = false;
            currentlyDoing = Activities.wandering;
            rand = new Random();

            myEnemy = mainPlayer;
            position = spawnPoint;
            isActive = true;
            image.Scale = new Vector2(0.8f);

            // The first loop runs out to x = -212 and the second out to x = 212, both about 65 up
            // and 54 down.
            path1.Add(new Vector2(0, 0));
            path1.Add(new Vector2(-24, -37));
            path1.Add(new Vector2(-70, -63));
            path1.Add(new Vector2(-128, -65));
            path1.Add(new Vector2(-186, -49));
            path1.Add(new Vector2(-212, -5));
            path1.Add(new Vector2(-208, 33));
            path1.Add(new Vector2(-174, 53));
            path1.Add(new Vector2(-120, 54));
            path1.Add(new Vector2(-81, 49));
            path1.Add(new Vector2(-30, 31));
            path1.Add(new Vector2(0, 0));
            path1.Add(new Vector2(25, -37));
            path1.Add(new Vector2(71, -64));
            path1.Add(new Vector2(129, -65));
            path1.Add(new Vector2(188, -49));
            path1.Add(new Vector2(212, -4));
            path1.Add(new Vector2(211, 32));
            path1.Add(new Vector2(174, 53));
            path1.Add(new Vector2(124, 54));
            path1.Add(new Vector2(79, 47));
            path1.Add(new Vector2(30, 29));
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            image.LoadContent(content);
            shadow.LoadContent(content);
        }
        public void Update(GameTime gameTime)
        {
            image.Update(gameTime);
            // The attack countdown only runs while the bee is wandering or attacking.
            if (currentlyDoing != Activities.dying && currentlyDoing != Activities.dead)
                timeLeft -= gameTime.ElapsedGameTime;

            // Once dead, this sets dying again each frame. Die puts it straight back to dead
            // because Y already equals groundHeight, so Dead still runs in the same frame.
            if (health <= 0.0f)
                currentlyDoing = Activities.dying;

            //Setting the ground height as lerped number between depth
            groundHeight = MathHelper.Lerp(360f, 700f, depth / 10f);

            if (currentlyDoing != Activities.dead && currentlyDoing != Activities.dying)
            {
                // Restarts the buzz whenever it has stopped, and keeps the cue's 3D position on
                // the bee's drawn location and layer.
                if (!GameManager.audio.IsSoundPlaying(myCue))
                {
                    myCue = GameManager.audio.PlaySound("Bee", new Vector3(AbsolutePosition(), image.Depth));
                }
                if (myCue != null)
                    GameManager.audio.Apply3D(myCue, new Vector3(AbsolutePosition(), image.Depth));
            }
            if (timeLeft <= TimeSpan.Zero && currentlyDoing != Activities.dying)
            {
                currentlyDoing = Activities.attacking;
            }

            if (currentlyDoing == Activities.attacking)
            {
                Attack();
                // Folding the offset into position keeps the drawn location unchanged, and
                // wandering later restarts from path1[0] around the new base.
                position += wanderPos;
                wanderPos = Vector2.Zero;
                wayPoint = path1[0];
                pathPos = 0;
            }

            if (currentlyDoing == Activities.wandering)
            {
                Wander();
            }
            if (currentlyDoing == Activities.dying)
            {
                Die();
                position += wanderPos;
                wanderPos = Vector2.Zero;
                wayPoint = path1[0];
                pathPos = 0;
            }
            if (currentlyDoing == Activities.dead)
            {
                Dead();
                timeDead += gameTime.ElapsedGameTime;
            }
        }

        public void Wander()
        {
            // Within 20 pixels of the waypoint, it advances to the next one and wraps to index 0
            // after the last.
            if ((wanderPos - wayPoint).Length() < 20)
            {
                if (pathPos == path1.Count - 1)
                {
                    wayPoint = path1[0];
                    pathPos = 0;
                }
                else
                {
                    wayPoint = path1[pathPos + 1];
                    pathPos++;
                }

            }
            // Next(3, 5) returns 3 or 4, so the speed varies a little from frame to frame.
            wanderPos = Movement.MoveTarget(wanderPos, wayPoint, rand.Next(3, 5));
            // Flips the sprite when the waypoint lies at or to the right of the bee.
            if (wanderPos.X - wayPoint.X <= 0)
            {
                image.Effect = SpriteEffects.FlipHorizontally;
            }
            else
            {
                image.Effect = SpriteEffects.None;
            }
        }

        public void Attack()
        {
            // Outside attackDistance the bee stays in attacking but does not move.
            if ((position - myEnemy.position).Length() <= attackDistance)
            {
                position = Movement.MoveTarget(position, myEnemy.position, rand.Next(3, 5));

                // Depth moves by 0.1 per frame. When it equals the player's depth it steps down
                // 0.1, so it wobbles within the 0.2 tolerance checked below.
                if (depth < myEnemy.depth)
                {
                    depth += 0.1f;
                }
                else
                {
                    depth -= 0.1f;
                }
                if (position.X - myEnemy.position.X <= 0)
                {
                    image.Effect = SpriteEffects.FlipHorizontally;
                }
                else
                {
                    image.Effect = SpriteEffects.None;
                }

                // A hit needs the bee within 3 pixels of the player and within 0.2 in depth.
                // Because position is not reset, the bee then wanders around the player's
                // location.
                if (Movement.IsAtTarget(position, myEnemy.position, 3) && Math.Abs(depth - myEnemy.depth) < 0.2f)
                {
                    timeBetweenAttack = TimeSpan.FromSeconds(rand.Next(10, 30));
                    timeLeft = timeBetweenAttack;
                    currentlyDoing = Activities.wandering;
                    myEnemy.TakeHit(10);
                }
            }
        }
        public Vector2 AbsolutePosition()
        {
            return wanderPos + position;
        }
        /// <summary>
        /// With a starting health of 5, the fifth hit sets dying and freezes the animation.
        /// </summary>
        public void TakeHit()
        {
            if (health > 1)
                health -= 1;
            else
            {
                health = 0;
                currentlyDoing = Activities.dying;
                image.fps = 0;
            }
        }
        public void Die()
        {
            // The bee falls 3.4 pixels per frame while spinning. Each falling frame has a 1 in 4
            // chance to drop the heart, so a bee that lands first drops none.
            if (position.Y < groundHeight)
            {
                position.Y += 3.4f;
                image.Rotation += 3;

                // Randomely drop a heart.
                int random = rand.Next(4);
                if (random == 0 && !heartDropped)
                {
                    heartEvent(this, new GroundHeight(groundHeight, depth));
                    heartDropped = true;
                }

            }
            else
            {
                // Snaps the bee onto the ground line and clears its spin before marking it dead.
                position.Y = groundHeight;
                image.Rotation = 0;
                currentlyDoing = Activities.dead;
            }
        }

        public void Dead()
        {
            // The alpha swings between 0 and 250 with a period of about 1.05 seconds (2π/6), so
            // the corpse blinks.
            deathAlpha = (float)(Math.Sin(timeDead.TotalSeconds * 6) * 125 + 125);

            if (myCue.IsPlaying())
                GameManager.audio.StopSound(myCue);





            // The bee is marked inactive once it has been dead longer than three seconds.
            if (timeDead > allottedDeathTime)
            {
                isActive = false;
            }
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            // A greater depth gives a smaller layer value. The shadow sits 0.1 above the bee's
            // layer value.
            image.Depth = 10f - depth;
            shadow.Depth = image.Depth + 0.1f;

            Vector2 location = wanderPos + position;



            // Scale grows from 0.4 to 0.6 with depth. Negating both axes when dying or dead turns
            // the bee upside down.
            if (currentlyDoing == Activities.dying || currentlyDoing == Activities.dead)
                image.Scale = new Vector2(-(MathHelper.Lerp(0.4f, 0.6f, depth / 10)));
            else
                image.Scale = new Vector2(MathHelper.Lerp(0.4f, 0.6f, depth / 10));

            // The vector length keeps the shadow scale positive; for example, (0.5, 0.5) gives
            // about 0.707.
            shadow.Scale = new Vector2(image.Scale.Length());
            // The shadow keeps the bee's X but sits on groundHeight, so it stays on the ground
            // while the bee flies.
            shadow.Draw(spriteBatch, new Vector2(location.X, groundHeight), new Color(color, (byte)deathAlpha));
            image.Draw(spriteBatch, location, new Color(color, (byte)deathAlpha));

        }


    }
}
