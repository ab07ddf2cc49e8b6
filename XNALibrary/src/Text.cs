/*
 * Draws strings with a chosen alignment using a SpriteFont loaded by name. The constructor only
 * records the name, and LoadContent fetches the font through GameManager.content.
 * GameManager.LoadContent does this for every Text registered in gameText, and Measure and Draw
 * need the font to be loaded first. Each Draw measures the string and sets the origin so that the
 * given position becomes the anchor (middle, left-middle or right-middle). It then draws through
 * the shared GameManager.spriteBatch, which must be between Begin and End.
 */
#region Using Clauses
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace XNALibrary
{
	public class Text
	{
        /// <summary>
        /// Chooses which point of the measured text box is pinned to the draw position. The
        /// vertical anchor is always the text's middle.
        /// </summary>
        public enum Justification
        {
            Right,
            Left,
            Center,
        };

        /// <summary>
        /// Center is the default, so a new Text draws centred on its position.
        /// </summary>
        private Justification currentJustification = Justification.Center;

        private SpriteFont font;
        public SpriteFont Font
        {
            get { return font; }
        }
        public Justification CurrentJustification
        {
            get { return currentJustification; }
            set { currentJustification = value; }
        }

        private float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// One means unscaled. The origin is in unscaled text units, so scaling grows the text
        /// around the anchor rather than moving it.
        /// </summary>
        private Vector2 scale = Vector2.One;
        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Every Draw call overwrites this with values computed from the string, so an origin set
        /// through the property does not survive a draw.
        /// </summary>
        private Vector2 origin;
        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        private SpriteEffects effects;
        public SpriteEffects Effects
        {
            get { return effects; }
            set { effects = value; }
        }

        private string fontName;

        /// <summary>
        /// Stores the asset name only. The font stays null until LoadContent runs, so Measure or
        /// Draw fail if called earlier.
        /// </summary>
        public Text(string fontName)
        {
            this.fontName = fontName;
        }

        public void LoadContent()
        {
            // Calling this again replaces the font reference with whatever the content manager
            // returns for the same name.
            font = GameManager.content.Load<SpriteFont>(this.fontName);
        }

        /// <summary>
        /// Returns the unscaled size of the string in pixels; Scale is not applied.
        /// </summary>
        public Vector2 Measure(string text)
        {
            return font.MeasureString(text);
        }

        /// <summary>
        /// Uses the stored Rotation, Scale and Effects with CurrentJustification. Only one of the
        /// three branches matches, since the justification holds a single value.
        /// </summary>
        public void Draw(string text, Vector2 position, Color color)
        {
            if (currentJustification == Justification.Center)
            {
                // For text measuring 100 by 20, this sets the origin to (50,10), so the middle of
                // the text sits on the position and rotation pivots there.
                origin.X = this.Measure(text).X / 2;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (currentJustification == Justification.Left)
            {
                // Left anchors the left edge, giving origin (0,10) for the same 100 by 20 text.
                origin.X = 0;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (currentJustification == Justification.Right)
            {
                // Right anchors the right edge with origin (100,10), so the text ends at the
                // position.
                origin.X = this.Measure(text).X;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

        /// <summary>
        /// Draws at the given scale instead of the stored Scale, with the stored Rotation, Effects
        /// and CurrentJustification.
        /// </summary>
        public void Draw(string text, Vector2 position, Vector2 scale, Color color)
        {
            Draw(text, position, scale, color, rotation, currentJustification);
        }

        /// <summary>
        /// Takes the alignment from CurrentJustification, as the first overload does.
        /// </summary>
        public void Draw(string text, Vector2 position, Color color, float rotation)
        {
            if (currentJustification == Justification.Center)
            {
                origin.X = this.Measure(text).X / 2;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (currentJustification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (currentJustification == Justification.Right)
            {
                origin.X = this.Measure(text).X;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

        /// <summary>
        /// The justification argument applies to this call only and leaves CurrentJustification
        /// unchanged.
        /// </summary>
        public void Draw(string text, Vector2 position, Color color, float rotation, Justification justification)
        {
            if (justification == Justification.Center)
            {
                origin.X = this.Measure(text).X / 2;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (justification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (justification == Justification.Right)
            {
                origin.X = this.Measure(text).X;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

        /// <summary>
        /// The justification argument applies to this call only; CurrentJustification is not
        /// modified.
        /// </summary>
        public void Draw(string text, Vector2 position, Vector2 scale, Color color, float rotation, Justification justification)
        {
            if (justification == Justification.Center)
            {
                origin.X = this.Measure(text).X / 2;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (justification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (justification == Justification.Right)
            {
                origin.X = this.Measure(text).X;
                origin.Y = this.Measure(text).Y / 2;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }
	}
}
