/*
 * A small replacement for the ProjectMercury particle library's SpriteRenderer: draws an effect's
 * live particles with the effect's texture at this renderer's layer depth, fading each out over
 * its lifetime, through the caller's SpriteBatch (inside its Begin and End).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury.Renderers
{
    public class SpriteRenderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        public float Depth { get; set; }

        /// <summary>
        /// The particles' textures belong to the effects, so there is nothing to load here.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
        }

        public void RenderEffect(ParticleEffect effect, SpriteBatch spriteBatch)
        {
            Vector2 origin = new Vector2(effect.Texture.Width, effect.Texture.Height) / 2;
            foreach (ParticleEffect.Particle particle in effect.Particles)
            {
                spriteBatch.Draw(effect.Texture, particle.Position, null, Color.White * (1 - particle.Age / effect.Lifetime),
                    0, origin, 1, SpriteEffects.None, Depth);
            }
        }
    }
}
