/*
 * Draws lines and triangles from vertices given in screen pixels. Begin chooses the primitive type,
 * AddVertex collects coloured points, and End draws everything collected since Begin. GameManager
 * creates one from the graphics device and hands it to every screen's Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class PrimitiveBatch
    {
        GraphicsDevice device;
        BasicEffect effect;
        PrimitiveType primitiveType;
        List<VertexPositionColor> vertices = new List<VertexPositionColor>();

        public PrimitiveBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
            effect = new BasicEffect(graphicsDevice);
            effect.VertexColorEnabled = true;
        }

        public void Begin(PrimitiveType primitiveType)
        {
            this.primitiveType = primitiveType;
            vertices.Clear();
        }

        public void AddVertex(Vector2 vertex, Color color)
        {
            vertices.Add(new VertexPositionColor(new Vector3(vertex, 0), color));
        }

        public void End()
        {
            int count = PrimitiveCount();
            if (count == 0)
                return;

            // Pixel coordinates: (0,0) is the top left of the viewport and y grows downwards.
            Viewport viewport = device.Viewport;
            effect.Projection = Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, 1);
            effect.World = Matrix.Identity;
            effect.View = Matrix.Identity;

            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.None;
            device.RasterizerState = RasterizerState.CullNone;

            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserPrimitives(primitiveType, vertices.ToArray(), 0, count);
        }

        int PrimitiveCount()
        {
            switch (primitiveType)
            {
                case PrimitiveType.LineList: return vertices.Count / 2;
                case PrimitiveType.LineStrip: return Math.Max(vertices.Count - 1, 0);
                case PrimitiveType.TriangleList: return vertices.Count / 3;
                default: return Math.Max(vertices.Count - 2, 0);
            }
        }
    }
}
