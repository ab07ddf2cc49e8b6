/*
 * Pairs a sprite with a collision polygon that share one position and scale. Each Update copies
 * position and scale onto both. The polygon is offset by the sprite's origin so that its outline
 * lines up with the image, which Draw renders at the same position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XNALibrary;

namespace Backyard_Battles
{
    public class Obstacle2D
    {
        public Sprite image;
        public Polygon2D collisionPoly;
        public Vector2 position;
        public Vector2 scale = Vector2.One;

        /// <summary>
        /// Leaves image and collisionPoly null, so both must be assigned before LoadContent, Update
        /// or Draw are called.
        /// </summary>
        public Obstacle2D() {}

        public Obstacle2D(Vector2 position, Polygon2D poly, string assetName)
        {
            scale = Vector2.One;
            this.position = position;
            collisionPoly = poly;

            image = new Sprite(assetName);
        }

        public virtual void LoadContent(ContentManager content, string assetName)
        {
            image.LoadContent(content, assetName);
        }
        public virtual void LoadContent(ContentManager content)
        {
            image.LoadContent(content);
        }

        public virtual void Update(GameTime gameTime)
        {
            image.Scale = scale;
            image.Position = position;
            // Subtracting the origin puts the polygon in the same frame as the image's top-left
            // corner, and Center is set to that origin, the same arrangement
            // Player.PlayerCollideCheck uses.
            collisionPoly.Position = position - image.Origin;
            collisionPoly.Center = image.Origin;
            collisionPoly.Scale = scale;

            collisionPoly.Update(gameTime);
        }

        public virtual void Draw(SpriteBatch spriteBatch, Color color)
        {
            image.Draw(spriteBatch, position, color);
        }
    }
}
