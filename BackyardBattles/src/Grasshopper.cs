//Using declarations for XNA libraries and other required libraries
using System;
using Microsoft.Xna.Framework;             //XNA Library
using Microsoft.Xna.Framework.Graphics;    //XNA Graphics Library
using Microsoft.Xna.Framework.Input;       //XNA Controller Input Library
using Microsoft.Xna.Framework.Audio;       //XNA Audio Library
using Microsoft.Xna.Framework.Content;     //XNA Content Library
using XNALibrary;                          //Library set up by professor for base functionality for the game


namespace Backyard_Battles
{
    /// <summary>
    /// 
    /// Controls the movements of the grasshoppers and their actions
    /// 
    /// </summary>

    public class GrassHopper
    {
        //Sprite declarations for all grasshopper states ; "hopping" and "dead" 
        public Sprite image;
        private Sprite shadow, dead;

        //Variables used to control the behavior of grasshopper
        private Vector2 position;
        public float depth;
        private float health;
        private Player myEnemy;
        private TimeSpan timeDead;
        private float deathAlpha;
        private TimeSpan allottedDeathTime;


        private float groundHeight;

        private bool hasJumped;
        private TimeSpan timeBetweenJump;
        private TimeSpan timeLeft;     //Declare AI timer

        //Different states of grasshopper functionality
        public enum Activities
        {
            jumping,
            idle,
            dead

        }

        //Boolean variable to check if the behavior controller is in hopping mode
        public bool isActive;

        //Sets the activities
        public Activities currentlyDoing;

        //Random class used to decide grasshopper attack timer - idle time.
        private Random rand;

        //Declare ISoundCue for sound cue effect
        private SoundCue cue;


        
        //Constructor class, sets up the base functions for the 3 different "hopping" variations
        //and sets a position and each's respective main enemy
        public GrassHopper(Player mainPlayer, Vector2 spawnPoint)
        {

            //Set up the three sprites that control the hopping behaviors - each "hops" differently
            //each requires a different frame rate and looping function
            image = new Sprite(@"MainGameScreen//Insects//Grasshopper", 1, 6, 200, 300, 6, 7f);
            shadow = new Sprite(@"MainGameScreen//Insects//hopper shadow", 1, 6, 200, 32, 6, 0);
            dead = new Sprite(@"MainGameScreen//Insects//Grasshopper dead");

            //Declare base vectors for grasshopper position, depth on screen (XNA Z Access), 
            //set base health, fading alpha for death screen and allotted death time
            position = new Vector2(640, 360);
            depth = 10;
            health = 5;
            deathAlpha = 255;
            allottedDeathTime = TimeSpan.FromSeconds(3);

            timeLeft = TimeSpan.FromSeconds(3);


            //Set active flag
            isActive = false;

            //Set activity flag to idle
            currentlyDoing = Activities.idle;

            //Set up Random class for the idle timer
            rand = new Random();

            //Set up main enemy for grasshopper
            myEnemy = mainPlayer;

            //Set grasshopper base position from incoming vector2
            position = spawnPoint;

            //Set active to true
            isActive = true;

            //Set image number of loops before it stops moving
            image.LoopNumber = 0;


        }

        //Load up sprite content 
        public void LoadContent(ContentManager content)
        {
            image.LoadContent(content);
            shadow.LoadContent(content);
            dead.LoadContent(content);
        }

        //Update grasshopper functions
        public void Update(GameTime gameTime)
        {
            //update image
            image.Update(gameTime);

            //sycs shadow to frames of image
            shadow.CurrFrame = image.CurrFrame;

            //Update the idle time until the next hop
            if (currentlyDoing != Activities.dead)
                timeLeft -= gameTime.ElapsedGameTime;

            //Set the "fall" position of the grasshopper, so as to match the ground lines
            //set base ground levels of grasshopper "toes"
            groundHeight = MathHelper.Lerp(304, 621, (depth / 10));

            //If the time until next hop has passed, hop!
            if (timeLeft <= TimeSpan.Zero && currentlyDoing != Activities.dead)
            {
                //Play sound if the frame is on the correct frame and if it doesnt sound to avoid button mashing and controller overheating
                if ((int)image.CurrFrame == 1 && !GameManager.audio.IsSoundPlaying(cue))
                    cue = GameManager.audio.PlaySound("GrassHopper", new Vector3(position, image.Depth));

                //Set the activity to jumping, so as to begin hop
                currentlyDoing = Activities.jumping;
            }

            //If its jumping      
            if (currentlyDoing == Activities.jumping)
            {
                //Set the image to play the jump animation and reset so it DOES play
                if (image.LoopNumber == 0 && hasJumped)
                {
                    image.Play(1);
                    hasJumped = false;
                }

                //Start attack function to move towards target
                this.Attack();

            }
            //If its dead
            if (currentlyDoing == Activities.dead)
            {
                //Activate dead function and increment local deadtime
                this.Dead();
                timeDead += gameTime.ElapsedGameTime;
            }

            //Get values for correct uniform depth across all objects pertaining to the ground lines
            float depthLerp = (this.position.Y - 304) / (621 - 304);
            depth = MathHelper.Lerp(0, 10, depthLerp);
        }

        //Controls Grasshopper attack functions
        public void Attack()
        {
            //Get vector position of target from players' spray location (just above their feet)
            Vector2 targetPos = myEnemy.position + new Vector2(0, 20);

            //Slowly move towards the simulated spray between max speed constraints (2)
            position = Movement.MoveTarget(position, targetPos, 2);

            //If the animation has completed and its not primed for hopping, reset the idle timer and set activity to idle, after rolling a random number between 1-2 seconds.
            if (image.LoopNumber == 0 && hasJumped == false)
            {
                timeBetweenJump = TimeSpan.FromSeconds(rand.Next(1, 3));
                timeLeft = timeBetweenJump;
                currentlyDoing = Activities.idle;
                hasJumped = true;
            }


            //If the grasshopper has reached the simulation location of their attack, and if their depths are close enough (20%), attack! Remove 10 HP
            if (Movement.IsAtTarget(position, targetPos, 3) && ((depth - myEnemy.depth) < .2f))
            {
                myEnemy.TakeHit(10);

                //Reset the idle timer and set activity to idle, after rolling a random number between 1-2 seconds.
                timeBetweenJump = TimeSpan.FromSeconds(rand.Next(1, 3));
                timeLeft = timeBetweenJump;
                currentlyDoing = Activities.idle;

            }
        }


        //Handles the getting of the correct depth value for the Grasshopper and its shadow
        public Vector2 AbsolutePosition()
        {
            //Switch to see which frame the grasshopper is at in its animation - uses those frames to link the depth of the grasshopper to the depth of the grasshopper populating batch
            // This allows for a update in grasshopper depth and not in the position
            switch ((int)image.CurrFrame)
            {
                case 0: return position + new Vector2(0, 80);
                case 1: return position + new Vector2(0, 70);
                case 2: return position + new Vector2(0, 25);
                case 3: return position - new Vector2(0, 35);
                case 4: return position + new Vector2(0, 30);
                case 5: return position + new Vector2(0, 65);

            }
            return Vector2.Zero;
        }

        //If grasshopper is hit by a player, take damge - if they have less than 1 health left, 
        //set the activity to dead and stop the animation
        public void TakeHit()
        {
            if (health > 1)
                health--;
            else
            {
                health = 0;
                currentlyDoing = Activities.dead;
                image.fps = 0;
            }
        }

        //Flash the corpse of the grasshopper for an allotted amount of time before removing
        public void Dead()
        {
            deathAlpha = (float)Math.Sin(timeDead.TotalSeconds * 6) * 125 + 125;
            if (timeDead > allottedDeathTime)
                isActive = false;
        }

        //Draws the grasshopper object to the screen using colors since their alpha flashes when dead
        public void Draw(SpriteBatch batch, Color color)
        {
            //Checks direction of hopping in relation to the current position of target, draws accordingly
            if (position.X - myEnemy.position.X < 0)
            {
                image.Effect = SpriteEffects.None;
                dead.Effect = SpriteEffects.FlipHorizontally;
            }
            else
            {
                image.Effect = SpriteEffects.FlipHorizontally;
                dead.Effect =  SpriteEffects.None;
            }

            //Set the draw depths (z-access)
            image.Depth = 10 - depth;
            dead.Depth = 10 - depth;
            shadow.Depth = image.Depth + 0.1f;


            //depending on the animation frame, draw at that scale, and draws differently in relation on position near target
            if (currentlyDoing != Activities.dead)
            {
                image.Scale = new Vector2(MathHelper.Lerp(.4f, .6f, (depth / 10)));
                if (position.X - myEnemy.position.X < 0)
                    image.Draw(batch, position + new Vector2(0, 20), new Color(color, (byte)deathAlpha));
                else
                    image.Draw(batch, position + new Vector2(0, 20) - new Vector2(20, 0), new Color(color, (byte)deathAlpha));
            }
            else
            {
                dead.Scale = new Vector2(MathHelper.Lerp(.4f, .6f, (depth / 10)));
                if (position.X - myEnemy.position.X < 0)
                    dead.Draw(batch, position + new Vector2(0, 40), new Color(color, (byte)deathAlpha));
                else
                    dead.Draw(batch, position + new Vector2(0, 40) - new Vector2(20, 0), new Color(color, (byte)deathAlpha));
            }

            //Set shadow scale and draw
            shadow.Scale = new Vector2(image.Scale.X);
            shadow.Draw(batch, new Vector2(position.X, groundHeight + (175 * image.Scale.X)), color);
        }
    }
}
