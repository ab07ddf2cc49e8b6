/*
 * Outline shape that keeps each vertex twice: offset holds the points as added, and points holds
 * them after transformation. MovePoints rebuilds every point from its offset, so Position,
 * Rotation and Scale are applied fresh each time rather than piling up. Points starts equal to
 * offset, so after changing a transform property, Update or MovePoints must run before Draw sees
 * the change. Draw walks points in order and closes the outline back to the first point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using XNALibrary;

namespace XNALibrary
{
    public class Polygon2D
    {
        private Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        private float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// Starts at One so a polygon that is never scaled keeps its size.
        /// </summary>
        private Vector2 scale = Vector2.One;
        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        private List<Vector2> points = new List<Vector2>();
        private List<Vector2> offset = new List<Vector2>();
        private Vector2 center = new Vector2();

        public List<Vector2> Points
        {
            get { return points; }
        }

        public List<Vector2> Offset
        {
            get { return offset; }
        }

        public Vector2 Center
        {
            get { return center; }
            set { center = value; }
        }

        /// <summary>
        /// With no points, ComputeCenter divides by a zero count and the center gets NaN
        /// components.
        /// </summary>
        public Polygon2D(params Vector2[] points)
        {
            for (int i = 0; i < points.Count(); i++ )
                AddPoint(points[i]);
            center = ComputeCenter();
        }

        /// <summary>
        /// Center is not computed here and stays (0,0), which is where these points are centred;
        /// fidelity 4 gives a step of π/2 and points at angles 0, π/2, π and 3π/2.
        /// </summary>
        public Polygon2D(float radius, float fidelity)
        {
            float angle = MathHelper.TwoPi / fidelity;
            for (float i = 0; i < Math.PI * 2; i += angle)
            {
                AddPoint(new Vector2((float)Math.Cos(i)*radius, (float)Math.Sin(i)*radius));
            }
        }

        /// <summary>
        /// Builds a Polygon2D out of a rectangle.
        /// </summary>
        /// <param name="start"> The upperleft point.</param>
        /// <param name="end">The lowerright point.</param>
        public Polygon2D(Vector2 start, Vector2 end)
        {
            // Corners go in drawing order so consecutive points form edges: start (0,0) and end
            // (10,4) give (0,0), (10,0), (10,4), (0,4), with center (5,2).
            AddPoint(start);
            AddPoint(new Vector2(end.X, start.Y));
            AddPoint(end);
            AddPoint(new Vector2(start.X, end.Y));
            center = ComputeCenter();
        }

        public void AddPoint(Vector2 point)
        {
            points.Add(point);
            offset.Add(point);
        }

        public Vector2 ComputeCenter()
        {
            int pointCount = 0;
            Vector2 sum = Vector2.Zero;
            foreach (Vector2 point in points)
            {
                sum += point;
                pointCount++;
            }
            // Mean of all points, a plain average and not an area-weighted centroid.
            return new Vector2(sum.X/pointCount,sum.Y/pointCount);
        }

        public void Update(GameTime gameTime)
        {
            MovePoints();
        }

        public void MovePoints()
        {
            for (int i = 0; i < points.Count; i++)
            {
                Matrix matrix;
                // XNA multiplies row vectors, so the steps apply in the order written. With center
                // (5,2), rotation 90 degrees, scale One and offset (10,2): shifting gives (5,0),
                // rotating gives (0,5) and shifting back gives (5,7).
                matrix = Matrix.CreateTranslation(new Vector3(-center, 0));
                // Rotation is stored in degrees and converted here.
                matrix *= Matrix.CreateRotationZ(MathHelper.ToRadians(rotation));
                matrix *= Matrix.CreateScale(scale.X, scale.Y, 0);
                matrix *= Matrix.CreateTranslation(new Vector3(center, 0));
                matrix *= Matrix.CreateTranslation(new Vector3(position, 0));
                points[i] = Vector2.Transform(offset[i], matrix);
            }
        }

        public void Draw(PrimitiveBatch batch, Vector2 positionOffset, Color color)
        {
            // LineList consumes vertices in pairs, so each pass adds one edge.
            batch.Begin(PrimitiveType.LineList);
            for (int i = 0; i < points.Count; i++)
            {
                batch.AddVertex(points[i] + positionOffset, color);
                // The last point pairs with points[0] to close the outline; a single point yields
                // a zero-length line.
                if (i + 1 >= points.Count)
                {
                    batch.AddVertex(points[0] + positionOffset, color);
                }
                else
                {
                    batch.AddVertex(points[i + 1] + positionOffset, color);
                }
            }
            batch.End();
        }
    }
}
