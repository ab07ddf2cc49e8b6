/*
 * Fort obstacle built from two sprite layers, a front image and a back image at different depths,
 * plus a hand-placed collision polygon. The constructor fixes the polygon's vertices and the image
 * paths, and LoadContent must run before Draw. Each Update copies the obstacle's position and
 * scale onto both sprites and the polygon, so all three stay aligned as the fort moves or scales.
 * Draw issues the back layer first, then the front.
 */
#region Using Statements


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using ProjectMercury;
using ProjectMercury.Renderers;

using XNALibrary;
#endregion
namespace Backyard_Battles
{
    public class Fort : Obstacle2D
    {
        /// <summary>
        /// Back layer of the fort; it is positioned with a fixed offset from the front image and
        /// drawn before it.
        /// </summary>
        Sprite imageBack;
        public Fort(Vector2 position)
        {
            this.position = position;
            // Vertices are local points. Update places them by setting the polygon's Position,
            // Center and Scale from the front image, so changing the art means re-measuring these
            // points and the 82-pixel offset in Update.
            collisionPoly = new Polygon2D(
            new Vector2(179, 530),
            new Vector2(860, 530),
            new Vector2(860, 611),
            new Vector2(757, 692),
            new Vector2(457, 692),
            new Vector2(457, 677),
            new Vector2(757, 677),
            new Vector2(848, 601),
            new Vector2(848, 544),
            new Vector2(179, 542),
            new Vector2(19, 675),
            new Vector2(304, 677),
            new Vector2(304, 691),
            new Vector2(3, 691));
            image = new Sprite("MainGameScreen//Obstacles//front of fort");
            imageBack = new Sprite("MainGameScreen//Obstacles//back of fort");
            // The two layers get different depth values so they sort apart around other sprites;
            // the gap of 2 leaves room for objects between them.
            image.Depth = 8.1f;
            imageBack.Depth = 10.1f;
        }

        public override void LoadContent(ContentManager content)
        {
            image.LoadContent(content);
            imageBack.LoadContent(content);
        }
        public override void Update(GameTime gameTime)
        {
            image.Scale = scale;
            image.Position = position;
            // The offset is not multiplied by scale, so the back layer stays 4 right and 36 up of
            // the front at any scale.
            imageBack.Position = position + new Vector2(4, -36);
            imageBack.Scale = scale;
            // Example: position (500,300) with image origin (100,50) gives polygon Position
            // (400,168), since 500-100=400 and 300-50-82=168. Center and Scale then match the
            // sprite, so the polygon scales about the same point as the image.
            collisionPoly.Position = position - image.Origin - new Vector2(0, 82);
            collisionPoly.Center = image.Origin;
            collisionPoly.Scale = image.Scale;
            // Runs after Position, Center and Scale are set, so it works from this frame's values.
            collisionPoly.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch, Color color)
        {
            imageBack.Draw(spriteBatch, color);
            image.Draw(spriteBatch, color);

        }
    }
}
