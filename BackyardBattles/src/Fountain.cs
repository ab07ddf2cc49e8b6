/*
 * Places a fountain obstacle that draws a basin sprite, emits a water particle effect and plays a
 * looping positional sound. LoadContent must run before Update or Draw, because it replaces the
 * empty ParticleEffect made in the constructor with the loaded one and initialises it. Each Update
 * re-emits particles, keeps the collision polygon aligned with the image, and restarts the sound
 * whenever it has stopped.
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
    public class Fountain : Obstacle2D
    {
        
        ParticleEffect effect;
        SpriteRenderer renderer;
        SoundCue cue;

        public Fountain(Vector2 position, Polygon2D poly)
        {
            this.position = position;
             collisionPoly = poly;
             image = new Sprite("MainGameScreen//Obstacles//fountain");
              effect = new ParticleEffect();
            renderer = new SpriteRenderer();
            renderer.GraphicsDeviceService = GameManager.graphics;
        }

        public override void LoadContent(ContentManager content)
        {
            image.LoadContent(content);
            effect = content.Load<ParticleEffect>(@"MainGameScreen//Obstacles//fountain water");
            effect.LoadContent(content);
            effect.Initialise();
            renderer.LoadContent(content);
        }
        public override void Update(GameTime gameTime)
        {
            scale = new Vector2(0.7f);
            // Particles start 1 pixel left of and 65 pixels above the position, so a fountain at
            // (400, 300) emits from (399, 235).
            effect.Trigger(position - new Vector2(1, 65));
            effect.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            // The polygon is realigned to the image origin and scale every frame, so it follows
            // the sprite's placement.
            collisionPoly.Position = position - image.Origin;
            collisionPoly.Center = image.Origin;
            collisionPoly.Scale = image.Scale;
            collisionPoly.Update(gameTime);

            // Restarts "FountainLoop" when the current cue is not playing, then updates its 3D
            // position every frame.
            if (!GameManager.audio.IsSoundPlaying(cue))
                cue = GameManager.audio.PlaySound("FountainLoop", new Vector3(position, image.Depth));
            if (cue != null)
                GameManager.audio.Apply3D(cue, new Vector3(position, image.Depth));
        
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch, Color color)
        {
            image.Depth = 5.46f;
            renderer.Depth = 5.45f;
            image.Draw(spriteBatch, color);
            renderer.RenderEffect(effect, spriteBatch);

        }
    }
}
