/*
 * A small replacement for the ProjectMercury particle library's ParticleEffect. The effect is
 * content: its texture's asset name, the particles released per trigger, their lifetime and their
 * speed are read from the effect's XML asset. Trigger releases particles at a position, each in a
 * random direction; Update moves and ages them and drops the spent ones.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury
{
    public class ParticleEffect
    {
        public string TextureAsset;
        public int ReleaseQuantity;
        /// <summary>
        /// Seconds that a particle lives.
        /// </summary>
        public float Lifetime;
        /// <summary>
        /// Pixels per second.
        /// </summary>
        public float ReleaseSpeed;

        internal Texture2D Texture;
        internal readonly List<Particle> Particles = new List<Particle>();
        readonly Random random = new Random();

        internal class Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
        }

        public void LoadContent(ContentManager content)
        {
            Texture = content.Load<Texture2D>(TextureAsset);
        }

        public void Initialise()
        {
            Particles.Clear();
        }

        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < ReleaseQuantity; i++)
            {
                float angle = (float)(random.NextDouble() * MathHelper.TwoPi);
                Particles.Add(new Particle
                {
                    Position = position,
                    Velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * ReleaseSpeed
                });
            }
        }

        public void Update(float totalSeconds)
        {
            for (int i = Particles.Count - 1; i >= 0; i--)
            {
                Particle particle = Particles[i];
                particle.Age += totalSeconds;
                if (particle.Age >= Lifetime)
                    Particles.RemoveAt(i);
                else
                    particle.Position += particle.Velocity * totalSeconds;
            }
        }
    }
}
