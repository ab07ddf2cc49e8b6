using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    /// <summary>
    /// Class Name: Sprite
    /// Utility Class
    /// Purpose:------------------------------
    /// Used to help create sprites using 
    /// spritesheets.  Also has the functionality
    /// to animate sprites
    /// </summary>
    public class Sprite
    {
        public Texture2D texture;

        #region Variables

        private int width;  //width of the sprite
        private int height; //height of te sprite

        private String assetName; //file name of texture

        private SpriteEffects effect; //Effect applied to the sprite

        private Color tint;    //tint the sprite
        private Color defaultTint; //default tint of the sprite

        private float depth; //Depth of the sprite
        private Vector2 position; //Sprites position
        private Vector2 origin; //Origin of the sprite to draw
        private Vector2 scale; //Scale of the sprite
        private float rotation; //Rotation in radians of the sprite

        private int rows; //Rows in the sprite sheet
        private int columns; //columns in the sprite sheet

        private int frameWidth; //width of a frame in the sprite sheet
        private int frameHeight; //Height of a frame of the sprite sheet

        private int frameNum; //Frame Number for static sprite

        private float currentFrame; //Current frame of sprite for animation

        private String currAnimation; //Used for animation tracking

        public float fps; //Animation frame rate per second

        private Rectangle frameRect; //Rect of frame in sprite sheet
        private Rectangle spriteRect; //Rectangle for drawing sprite

        private int frameStart; //The starting frame of a frame cycle
        private int frameStop; //The ending frame of the frame cycle

        public enum state { Stopped, Animating }; //State of the sprite
        private state spriteState; //holds state of the sprite
        private int loopNumber; //The number of times to loop a frame cycle
        private Dictionary<String, Animation> animations = new Dictionary<String, Animation>();
        private bool loopBack = true;

        #endregion

        #region Accesors

        public int Width
        {
            get { if (frameNum == 0) { return width; } else {return frameWidth; } }
        }
        public int Height
        {
            get { if (frameNum == 0) { return height; } else { return frameHeight; } }
        }
        public String AssetName
        {
            get { return assetName; }
            set { assetName = value; }
        }
        public SpriteEffects Effect
        {
            get { return effect; }
            set { effect = value; }
        }
        public Color Tint
        {
            get { return tint; }
            set { tint = value; defaultTint = value; }
        }
        public Color DefaultTint
        {
            get { return defaultTint; }
            set { defaultTint = value; }
        }
        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }
        public Vector2 Position
        {
            get { return position;  }
            set { position = value;
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
                      
                }
        }
        public void SetPosition(float x, float y)
        {
            position.X = x;
            position.Y = y;
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
        }
        public void SetPositionX(float x)
        {
            position.X = x;
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
                                  
        }
        public void SetPositionY(float y)
        {
            position.Y = y;
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
                                  
        }
        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }
        public void SetOrigin(float x, float y)
        {
            origin.X = x;
            origin.Y = y;
        }
        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        public void SetScale(float x, float y)
        {
            scale.X = x;
            scale.Y = y;
        }
        public float Rotation
        {
            get { return rotation % MathHelper.TwoPi; }
            set { rotation = value; }
        }
        public int Rows
        {
            get { return rows; }
            set { rows = value; }
        }
        public int Columns
        {
            get { return columns; }
            set { columns = value; }
        }
        public int FrameWidth
        {
            get { return frameWidth; }
            set { frameWidth = value; }
        }
        public int FrameHeight
        {
            get { return frameHeight; }
            set { frameHeight = value; }
        }
        public int FrameNum
        {
            get { return frameNum; }
            set { frameNum = value; }
        }
        public float CurrFrame
        {
            get { return currentFrame; }
            set { currentFrame = value; }
        }
        public float FPS
        {
            get { return fps; }
            set { fps = value; }
        }
        public Rectangle FrameRect
        {
            get { return frameRect; }
            set { frameRect = value; }
        }
        public Rectangle SpriteRect
        {
            get { return spriteRect; }
            set { spriteRect = value; }
        }
        public int FrameStart
        {
            get { return frameStart; }
            set { if (value >= 0) frameStart = value; else frameStart = 0; }
        }
        public int FrameStop
        {
            get { return frameStop; }
            set { if(value <= frameNum) frameStop = value; else frameStop = frameNum; }
        }
        public Dictionary<String, Animation> Animaitons
        {
            get { return animations; }
        }
        public state SpriteState
        {
            get { return spriteState; }
            set { spriteState = value; }
        }
        public int LoopNumber
        {
            get { return loopNumber; }
            set { loopNumber = value; }
        }
        public bool LoopBack
        {
            get { return loopBack; }
            set { loopBack = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a default sprite object
        /// </summary>
        public Sprite()
        {
            tint = Color.White;
            defaultTint = tint;
            depth = 0;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0;
            spriteState = state.Stopped;
        }

        /// <summary>
        /// Creates a sprite object using only an assetname
        /// </summary>
        /// <param name="assetName">Asset name of texture</param>
        public Sprite(string assetName)
        {
            this.assetName = assetName;
            tint = Color.White;
            defaultTint = tint;
            depth = 0;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0;
            spriteState = state.Stopped;
        }

        /// <summary>
        /// Constructor creates a sprite that will be used in animation 
        /// </summary>
        /// <param name="rows">Number of rows in the spritesheet</param>
        /// <param name="columns">Number of columns in the spritesheet</param>
        /// <param name="frameWidth">Width of a single sprite in the spritesheet</param>
        /// <param name="frameHeight">Height of a single sprite in the spritesheet</param>
        /// <param name="frameNum">Number of frames in the spritesheet</param>
        /// <param name="fps">Number of frames per second to change</param>
        public Sprite(int rows, int columns, int frameWidth, int frameHeight, int frameNum, float fps)
        {
            this.rows = rows;
            this.columns = columns;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            this.frameNum = frameNum;
            this.fps = fps;
            
            currentFrame = 0;

            spriteState = state.Stopped;
            tint = Color.White;
            defaultTint = tint;
            depth = 0;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0;
            spriteState = state.Animating;
            frameStart = 0;
            frameStop = frameNum;
            loopNumber = -1;
        }

        /// <summary>
        /// Constructor creates a sprite that will be used in animation 
        /// </summary>
        /// <param name="assetName">Asset Name of the texture</param>
        /// <param name="rows">Number of rows in the spritesheet</param>
        /// <param name="columns">Number of columns in the spritesheet</param>
        /// <param name="frameWidth">Width of a single sprite in the spritesheet</param>
        /// <param name="frameHeight">Height of a single sprite in the spritesheet</param>
        /// <param name="frameNum">Number of frames in the spritesheet</param>
        /// <param name="fps">Number of frames per second to change</param>
        public Sprite(string assetName, int rows, int columns, int frameWidth, int frameHeight, int frameNum, float fps)
        {
            this.assetName = assetName;
            this.rows = rows;
            this.columns = columns;

            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;

            this.frameNum = frameNum;
            this.fps = fps;

            currentFrame = 0;

            spriteState = state.Stopped;
            tint = Color.White;
            defaultTint = tint;
            depth = 0;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0;
            spriteState = state.Animating;
            frameStart = 0;
            frameStop = frameNum;
            loopNumber = -1;
        }

        #endregion

        #region LoadContent

        /// <summary>
        /// Loads content from the assetName that is in the sprite class
        /// </summary>
        /// <param name="contentManager">The main game's content manager</param>
        public void LoadContent(ContentManager contentManager)
        {
            texture = contentManager.Load<Texture2D>(assetName); //load texture
            frameRect = new Rectangle(0, 0, texture.Width, texture.Height);
            
  
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));

            if (frameNum == 0)
            {
                origin = new Vector2(texture.Width / 2, texture.Height / 2); //set origin to middle
                width = texture.Width;
                height = texture.Height;
                currentFrame = 1;
                frameRect.X = 0; frameRect.Y = 0; frameRect.Width = width; frameRect.Height = height;

            }
            else
            {
                origin = new Vector2(frameWidth / 2, frameHeight / 2); //set origin to middle
                width = frameWidth;
                height = frameHeight;

                //Set up frame rectangle

                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;

            }
        }

        /// <summary>
        /// Loads content from the specified assetName
        /// </summary>
        /// <param name="contentManager">The main games content manager</param>
        /// <param name="assetName">The asset name of the texture</param>
        public void LoadContent(ContentManager contentManager, string assetName)
        {
            texture = contentManager.Load<Texture2D>(assetName); //load texture
            frameRect = new Rectangle(0, 0, texture.Width, texture.Height);


            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));

            if (frameNum == 0)
            {
                origin = new Vector2(texture.Width / 2, texture.Height / 2); //set origin to middle
                width = texture.Width;
                height = texture.Height;
                currentFrame = 1;
                frameRect.X = 0; frameRect.Y = 0; frameRect.Width = width; frameRect.Height = height;

            }
            else
            {
                origin = new Vector2(frameWidth / 2, frameHeight / 2); //set origin to middle
                width = frameWidth;
                height = frameHeight;

                //Set up frame rectangle

                frameRect.X = (int) (currentFrame % columns) * frameWidth;
                frameRect.Y = (int) (currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;

            }
        }

        #endregion

        #region Update

        #region General Update

        public void Update(GameTime gameTime)
        {
            if (spriteState == state.Animating && (loopNumber > 0||loopNumber == -1)) //loop through sprite
            {
                currentFrame += (float) gameTime.ElapsedGameTime.TotalSeconds * fps; //Update the frames

                if (currentFrame >= frameStop) //keep from overflowing frame count
                {
                   if(loopBack)
                        currentFrame -= frameStop - frameStart;
                   else
                       currentFrame = frameStop - .001f;
                   if(loopNumber != -1)
                   loopNumber--;
                }
                if (currentFrame <= frameStart)
                {
                    currentFrame = frameStart;
                }
            }

            //update frame rectangle

            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }

            //Update the sprite rectangle
           
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X), 
                                  (int)(position.Y - origin.Y * scale.Y), 
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));

        }

        public void Update(GameTime gameTime, Vector2 pos)
        {
            position = pos;

            if (spriteState == state.Animating && (loopNumber > 0 || loopNumber == -1)) //loop through sprite
            {
                currentFrame += (float)gameTime.ElapsedGameTime.TotalSeconds * fps; //Update the frames

                if (currentFrame >= frameStop) //keep from overflowing frame count
                {
                    if (loopBack)
                        currentFrame -= frameStop - frameStart;
                    else
                        currentFrame = frameStop - .001f;

                    if (loopNumber != -1)
                        loopNumber--;
                }
                if (currentFrame <= frameStart)
                {
                    currentFrame = frameStart;
                }
            }

            //update frame rectangle

            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }

            //Update the sprite rectangle
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
        }
        #endregion

        #endregion

        #region Draw
        public void Draw(SpriteBatch spriteBatch)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
            spriteBatch.Draw(texture, position, frameRect, tint, rotation, origin, scale, effect, depth);
        }
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));

            spriteBatch.Draw(texture, position, frameRect, color, rotation, origin, scale, effect, depth);
        }
        public void Draw(SpriteBatch spriteBatch, bool pivotOn, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
             spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
            spriteBatch.Draw(texture, position, frameRect, color, rotation, Vector2.Zero, scale, effect, depth);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
             spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
            spriteBatch.Draw(texture, position, frameRect, color, rotation, origin, scale, effect, depth);
        }

        public void Draw(SpriteBatch spriteBatch, int xPos, int yPos, int width, int height, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
             spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
            //Draw the sprite where there is a recatngle supplied
            spriteBatch.Draw(texture, new Rectangle(xPos, yPos, width, height), frameRect, color);
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle rect, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
             spriteRect = new Rectangle((int)(position.X - origin.X * scale.X),
                                  (int)(position.Y - origin.Y * scale.Y),
                                  (int) (frameRect.Width * scale.X), (int) (frameRect.Height * scale.Y));
            //Draw the sprite with a sprite rectangle
            spriteBatch.Draw(texture, rect, frameRect, color);
        }
        #endregion

        /// <summary>
        /// Stops the animation of the sprite
        /// </summary>
        public void Stop()
        {
            spriteState = state.Stopped;
            loopNumber = 0;
        }

        /// <summary>
        /// Play the animation for the specific amount that 
        /// the caller passes in
        /// </summary>
        /// <param name="numOfTimes">Number of times the sprite animaition loops</param>
        public void Play(int numOfTimes)
        {
            spriteState = state.Animating;
            loopNumber = numOfTimes;
            frameStart = 0;
            frameStop = frameNum;
            currentFrame = 0f;
        }

        /// <summary>
        /// Play the aniamtion for the specified number of times
        /// and loop back to the beginning of the frame cycle
        /// </summary>
        public void Play(int numOfTimes, bool loopBack)
        {
            spriteState = state.Animating;
            loopNumber = numOfTimes;
            this.loopBack = loopBack;
            frameStart = 0;
            frameStop = frameNum;
            currentFrame = 0f;
        }

        /// <summary>
        /// Add an animation to the sprites animation dictionary
        /// </summary>
        /// <param name="animationKey">String key to find the animation</param>
        /// <param name="frameStart">Start of the frame cycle</param>
        /// <param name="frameStop">End of the frame cycle</param>
        /// <param name="loopBack">Whether or not to loop back</param>
        /// <param name="animationTint">Tint of the animation</param>
        public void AddAnimation(String animationKey, int frameStart, int frameStop, bool loopBack, Color animationTint)
        {
            Animation newAnimation = new Animation(animationKey, frameStart, frameStop, loopBack, animationTint);
            animations.Add(animationKey, newAnimation);
        }

        public void AddAnimation(Animation anim)
        {
            Animation newAnimation = new Animation(anim.AnimationKey, anim.AnimationStart, anim.AnimationStop, 
                anim.AnimationLoopBack, anim.AnimationTint);
            animations.Add(anim.AnimationKey, newAnimation);
        }

        /// <summary>
        /// Plays a saved animation, base on the name of the key that it is stored under
        /// </summary>
        /// <param name="animationKey">The key of the animation saved in the sprite</param>
        public void PlayAnimation(String animationKey)
        {
            spriteState = state.Animating;
            if (animationKey == "none" || animationKey == "None" || animationKey == "NONE")
            {
                frameStart = 0;
                frameStop = frameNum;
                loopBack = true;
                tint = defaultTint;
                loopNumber = 1;
                
                currAnimation = animationKey;
            }
            else
            {
                frameStart = animations[animationKey].AnimationStart;
                frameStop = animations[animationKey].AnimationStop;
                loopBack = animations[animationKey].AnimationLoopBack;
                tint = animations[animationKey].AnimationTint;
                currentFrame = animations[animationKey].AnimationStart;
                loopNumber = 1;
                currAnimation = animationKey;
            }
            
        }

        public void PlayAnimation(String animationKey, int loopNumber)
        {
            spriteState = state.Animating;
            if (animationKey == "none" || animationKey == "None" || animationKey == "NONE")
            {
                frameStart = 0;
                frameStop = frameNum;
                loopBack = true;
                tint = defaultTint;
                this.loopNumber = loopNumber;
                currAnimation = animationKey;
            }
            else
            {
                frameStart = animations[animationKey].AnimationStart;
                frameStop = animations[animationKey].AnimationStop;
                loopBack = animations[animationKey].AnimationLoopBack;
                tint = animations[animationKey].AnimationTint;
                currentFrame = animations[animationKey].AnimationStart;
                this.loopNumber = loopNumber;
                currAnimation = animationKey;
            }
        }

        public bool IsAnimationPlaying(String animationKey)
        {
            if (currAnimation == animationKey)
                return true;
            else
                return false;
        }
    }
}
