/*
 * Moves a shot along an arc: it starts at speed 20 in the given direction, and each update moves
 * it by its velocity and then adds a downward gravity of 0.8. Draw turns the sprite to follow the
 * direction of travel.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace Backyard_Battles
{
    public class Projectile
    {
        public Vector2 position;

        Vector2 velocity = new Vector2(20, 0);
        Vector2 gravity = new Vector2(0, .8f);

        Sprite bulletImage = new Sprite("Water002");

        float radius;
        bool isActive = false;

        public Projectile(Vector2 initialPos, float initialDir, float depth)
        {
            position = initialPos;
            velocity = Movement.DirToVector(initialDir);


            // A unit direction vector scaled to speed 20.
            velocity *= 20;

            bulletImage.Scale = new Vector2(0.3f);
            bulletImage.Depth = depth;
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            bulletImage.LoadContent(content);
        }

        public void Update(GameTime gameTime)
        {
            // The step length equals the velocity's length, so each update moves by one full
            // velocity.
            position = Movement.MoveTarget(position, (position + velocity), velocity.Length());

            velocity += gravity;

        }

        public void Draw(SpriteBatch batch, Matrix offset, Color color)
        {
            // Subtracting a quarter turn lines up the sprite with the direction of travel.
            bulletImage.Rotation = Movement.FaceTarget(position, position + velocity) - (float)Math.PI / 2;

            bulletImage.Draw(batch, position, color);
        }
    }
}
