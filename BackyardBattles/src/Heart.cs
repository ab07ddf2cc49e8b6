/*
 * A heart pickup that falls to its ground height and is collected when a given position comes
 * close enough. The constructor derives the draw depth and scale from depth and loads the texture
 * at once, so GameManager.content must be ready when a heart is created. Collide sets isUsed,
 * plays the "Heart" sound and returns true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace Backyard_Battles
{
    public class Heart
    {
        public Vector2 position;
        public Sprite image = new Sprite("MainGameScreen//heart");

        public float groundHeight;
        public float depth;

        public bool isUsed = false;

        public Heart(Vector2 position, float groundHeight, float depth)
        {
            this.position = position;
            this.groundHeight = groundHeight;
            this.depth = depth;

            // Example: a depth of 5 gives an image depth of 5 and a scale of Lerp(0.4, 0.6, 0.5) =
            // 0.5.
            image.Depth = (10) - this.depth;
            image.Scale = new Vector2(MathHelper.Lerp(0.4f, 0.6f, this.depth / 10));

            LoadContent();
        }

        /// <summary>
        /// Loads the texture.
        /// </summary>
        public void LoadContent()
        {
            image.LoadContent(GameManager.content);
        }

        /// <summary>
        /// Calculates distance between the player and heart.
        /// If below a certain distance, the player is healed.
        /// </summary>
        /// <returns>Whether the heart was picked up.</returns>
        public bool Collide(Vector2 pos, float enemyDepth)
        {
            float distanceToPlayer = (position - pos).Length();

            // A pickup needs a distance under 100 pixels and a depth difference below 0.2.
            if ((distanceToPlayer < 100) && (depth - enemyDepth < 0.2f))
            {
                isUsed = true;

                GameManager.audio.PlaySound("Heart", new Vector3(position, 0));

                return (true);
            }
            else
            {
                return (false);
            }
        }


        public void Update(GameTime gameTime)
        {
            // The heart falls 2 pixels per update and is then snapped to groundHeight, so it rests
            // exactly on the ground.
            if (position.Y < groundHeight)
                position = new Vector2(position.X, position.Y + 2);
            else
                position = new Vector2(position.X, groundHeight);
        }

        public void Draw(SpriteBatch batch, Color color)
        {
            image.Position = position;

            image.Draw(batch, color);
        }
    }
}
