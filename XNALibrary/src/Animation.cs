/*
 * Holds one named frame range of a sprite sheet together with a loop flag and a tint.
 * Sprite.AddAnimation copies these values into a new Animation stored under AnimationKey, and
 * Sprite.PlayAnimation loads the start, stop, loop flag and tint from it into the sprite's own
 * playback fields.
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
    public class Animation
    {
        #region Member Variables

        private String animationKey = "";

        /// <summary>
        /// Sprite.Update wraps once its frame counter reaches the stop value, so the stop frame
        /// itself is not drawn: with start 2 and stop 6, a counter of 6.3 becomes 2.3 and frames 2
        /// to 5 are shown.
        /// </summary>
        private int animationStart = 0;
        private int animationStop = 0;

        /// <summary>
        /// When false, Sprite.Update holds the counter just under the stop value, leaving the frame
        /// before stop on screen.
        /// </summary>
        private bool animationLoopBack = true;

        private Color animationTint;
        #endregion

        #region Properties
    
        public String AnimationKey
        {
            get { return animationKey; }
            set { animationKey = value; }
        }

        public int AnimationStart
        {
            get { return animationStart; }
            set { animationStart = value; }
        }
        public int AnimationStop
        {
            get { return animationStop; }
            set { animationStop = value; }
        }

        public bool AnimationLoopBack
        {
            get { return animationLoopBack; }
            set { animationLoopBack = value; }
        }

        public Color AnimationTint
        {
            get { return animationTint; }
            set { animationTint = value; }
        }
        #endregion
        
        /// <summary>
        /// Create a new animation object
        /// </summary>
        /// <param name="key">Key of the animation</param>
        /// <param name="start">Stating frame of the animation</param>
        /// <param name="stop">End frame of the animation</param>
        /// <param name="loopBack">Whether or not to loop back</param>
        /// <param name="tint">Color of the animation</param>
        public Animation(String key, int start, int stop, bool loopBack, Color tint)
        {
            animationKey = key;
            animationStart = start;
            animationStop = stop;
            animationLoopBack = loopBack;
            animationTint = tint;
        }

    }
}
