/*
 * Static 2D collision tests for sprites and polygons. Sprite pairs are rejected by bounding
 * rectangles and then compared pixel by pixel through a transform from A's frame into B's frame.
 * Polygon pairs are tested by checking every edge pair with LineCross. The future and go-to
 * variants copy polygons, shift the copies by a velocity and rerun PolygonCollision.
 * PointInPolygon answers containment with an even-odd crossing count. The three static matrices
 * are overwritten on each PerPixelCollision call and kept between calls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace XNALibrary
{
    public static class Collision
    {		
		/// <summary>
		/// Local-to-world transform of sprite A for the most recent PerPixelCollision call; being
		/// static, it keeps its value after the call returns.
		/// </summary>
		static Matrix spriteAMatrix;
		static Matrix spriteBMatrix;
		static Matrix transformAtoB;

		public static bool PerPixelCollision(Sprite spriteA, Sprite spriteB)
		{
			if (!spriteA.SpriteRect.Intersects(spriteB.SpriteRect))
			return false;

			// The whole texture is read on every call, not just the current frame, because the
			// indices below add the FrameRect offsets into the full pixel array.
			Color[] colorsA = new Color[spriteA.texture.Width * spriteA.texture.Height];
			spriteA.texture.GetData<Color>(colorsA);
			Color[] colorsB = new Color[spriteB.texture.Width * spriteB.texture.Height];
			spriteB.texture.GetData<Color>(colorsB);
            // Each matrix moves the sprite origin to (0,0), scales (a negated axis mirrors the
            // flip), rotates, then moves to Position; XNA applies the factors left to right, so
            // their order matters.
            if (spriteA.Effect == SpriteEffects.None)
            {
                spriteAMatrix =
            Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f)) *
            Matrix.CreateScale(spriteA.Scale.X, spriteA.Scale.Y, 1) *
            Matrix.CreateRotationZ(spriteA.Rotation) *
            Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
            }
            if (spriteA.Effect == SpriteEffects.FlipHorizontally)
            {
                spriteAMatrix =
            Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f)) *
            Matrix.CreateScale(spriteA.Scale.X * -1, spriteA.Scale.Y, 1) *
            Matrix.CreateRotationZ(spriteA.Rotation) *
            Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
            }
            if (spriteA.Effect == SpriteEffects.FlipVertically)
            {
                spriteAMatrix =
            Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f)) *
            Matrix.CreateScale(spriteA.Scale.X, spriteA.Scale.Y * -1, 1) *
            Matrix.CreateRotationZ(spriteA.Rotation) *
            Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
            }

            if (spriteB.Effect == SpriteEffects.None)
            {
                spriteBMatrix =
            Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f)) *
            Matrix.CreateScale(spriteB.Scale.X, spriteB.Scale.Y, 1) *
            Matrix.CreateRotationZ(spriteB.Rotation) *
            Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
            }
            if (spriteB.Effect == SpriteEffects.FlipHorizontally)
            {
                spriteBMatrix =
            Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f)) *
            Matrix.CreateScale(spriteB.Scale.X * -1, spriteB.Scale.Y, 1) *
            Matrix.CreateRotationZ(spriteB.Rotation) *
            Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
            }
            if (spriteB.Effect == SpriteEffects.FlipVertically)
            {
                spriteBMatrix =
            Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f)) *
            Matrix.CreateScale(spriteB.Scale.X, spriteB.Scale.Y * -1, 1) *
            Matrix.CreateRotationZ(spriteB.Rotation) *
            Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
            }
			
			

			// Composing A's local-to-world with the inverse of B's maps an A-frame pixel straight
			// into B-frame pixel space, so each pixel needs one transform instead of two.
			transformAtoB = spriteAMatrix * Matrix.Invert(spriteBMatrix);
			for (int yA = 0; yA < spriteA.FrameRect.Height; yA++)
			{
				for (int xA = 0; xA < spriteA.FrameRect.Width; xA++)
				{
					Vector2 pixelB = Vector2.Transform(new Vector2(xA, yA), transformAtoB);

					// Rounds to the nearest B pixel, so 3.6 becomes 4 and 3.4 becomes 3.
					int xB = (int)Math.Round(pixelB.X);
					int yB = (int)Math.Round(pixelB.Y);

					// A pixels that land outside B's frame are skipped, not counted as hits.
					if (0 <= xB && xB < spriteB.FrameRect.Width &&
					0 <= yB && yB < spriteB.FrameRect.Height)
					{
						// Converts a frame-relative pixel to a full-texture index. For example,
						// Left 32, Top 0, texture width 128, xA 5, yA 2 gives 32 + 5 + 2 * 128 =
						// 293.
						Color colorA = colorsA[spriteA.FrameRect.Left + xA + ((spriteA.FrameRect.Top + yA) * spriteA.texture.Width)];
						Color colorB = colorsB[spriteB.FrameRect.Left + xB + ((spriteB.FrameRect.Top + yB) * spriteB.texture.Width)];

						// A hit needs nonzero alpha in both pixels, and the first hit ends the
						// scan.
						if (colorA.A > 0 && colorB.A > 0)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Only edge crossings count, so a polygon lying wholly inside the other with no crossing
		/// edges gives false; the work grows as A's edge count times B's.
		/// </summary>
		public static bool PolygonCollision(Polygon2D polyA, Polygon2D polyB)
		{
			for (int A = 0; A < polyA.Points.Count; A++)
			{
				for (int B = 0; B < polyB.Points.Count; B++)
				{
					//get points 1 and 2 for line B
					Vector2 vertice1 = polyB.Points[B];
					Vector2 vertice2;
					// The last vertex pairs with the first so that the closing edge is tested too.
					if (B + 1 >= polyB.Points.Count)
					{
						vertice2 = polyB.Points[0];
					}
					else
					{
						vertice2 = polyB.Points[B + 1];
					}

					//get points 3 and 4 for line A
					Vector2 vertice3 = polyA.Points[A];
					Vector2 vertice4;
					if (A + 1 >= polyA.Points.Count)
					{
						vertice4 = polyA.Points[0];
					}
					else
					{
						vertice4 = polyA.Points[A + 1];
					}

					//if LineCross returns true, then a collision occured. return true
					if (LineCross(vertice1.X, vertice1.Y, vertice2.X, vertice2.Y, vertice3.X, vertice3.Y, vertice4.X, vertice4.Y) == true)
					{
						return true;
					}
				}
			}
			return false;
		}
        
        public static bool PolygonFutureCollison(Polygon2D stationaryPoly, Polygon2D movingPoly, Vector2 velocity)
        {
            // Works on copies of the point arrays, so the caller's polygons keep their Position;
            // only the moving copy is shifted by velocity before the test.
            Polygon2D velPoly = new Polygon2D(movingPoly.Points.ToArray());
            Polygon2D stationaryPoly2 = new Polygon2D(stationaryPoly.Points.ToArray());
            velPoly.Position += velocity;
            velPoly.MovePoints();
            if (Collision.PolygonCollision(stationaryPoly2, velPoly))
                return true;
            else
                return false;
        }
        
        public static bool PolygonFutureCollison(Polygon2D movingPoly, Polygon2D movingPoly2, Vector2 velocity, Vector2 velocity2)
        {
            Polygon2D velPoly = new Polygon2D(movingPoly.Points.ToArray());
            Polygon2D velPoly2 = new Polygon2D(movingPoly2.Points.ToArray());
            velPoly.Position += velocity;
            velPoly.MovePoints();
            velPoly2.Position += velocity2;
            velPoly2.MovePoints();
            // Both copies are shifted by their own velocities and tested only at their end
            // positions, with nothing checked in between.
            if (Collision.PolygonCollision(velPoly2, velPoly))
                return true;
            else
                return false;
        }
        
        public static Vector2 PolygonGoToCollision(Polygon2D stationaryPoly, Polygon2D movingPoly, Vector2 velocity, float collisionPadding)
        {
            Polygon2D checkCollisionPoly = new Polygon2D(movingPoly.Points.ToArray());
            Polygon2D stationaryPoly2 = new Polygon2D(stationaryPoly.Points.ToArray());
            // The path is cut into 100 equal steps; i runs from 0 to 100, so the full velocity is
            // the last offset checked.
            Vector2 segment = velocity / 100;
            for (int i = 0; i <= 100; i++)
            {
                // Position is assigned segment * i rather than accumulated, so each step's offset
                // is absolute.
                checkCollisionPoly.Position = segment * i;
                checkCollisionPoly.MovePoints();
                if (Collision.PolygonCollision(stationaryPoly2, checkCollisionPoly))
                {
                    Vector2 vel = velocity;
                    // The guard skips Normalize for a zero vector, which has no direction.
                    if (vel != Vector2.Zero) vel.Normalize();
                    // Backs off one step and then by the padding along the unit direction. For
                    // velocity (50,0), padding 2 and a first hit at i = 40, segment is (0.5,0),
                    // returnVel is (19.5,0) and the result is (17.5,0).
                    Vector2 returnVel = segment * (i - 1);
                    Vector2 fixedVel = returnVel - vel * collisionPadding;
                    return fixedVel;
                }
            }
            // When nothing overlaps along the whole path, the result is Zero rather than the full
            // velocity.
            return Vector2.Zero;
        }
        
        public static Vector2 PolygonGoToCollision(Polygon2D movingPoly, Polygon2D movingPoly2, Vector2 velocity, Vector2 velocity2, float collisionPadding)
        {
            Polygon2D checkCollisionPoly = new Polygon2D(movingPoly.Points.ToArray());
            Polygon2D checkCollisionPoly2 = new Polygon2D(movingPoly2.Points.ToArray());
            Vector2 segment = velocity / 100;
            for (int i = 0; i <= 100; i++)
            {
                checkCollisionPoly.Position = segment * i;
                checkCollisionPoly.MovePoints();
                // The second polygon sweeps in lockstep by velocity2 / 100 per step, but the
                // returned vector is built only from the first polygon's velocity.
                checkCollisionPoly2.Position = velocity2 / 100 * i;
                checkCollisionPoly2.MovePoints();
                if (Collision.PolygonCollision(checkCollisionPoly2, checkCollisionPoly))
                {
                    Vector2 vel = velocity;
                    if (vel != Vector2.Zero) vel.Normalize();
                    Vector2 returnVel = segment * (i - 1);
                    Vector2 fixedVel = returnVel - vel * collisionPadding;
                    return fixedVel;
                }
            }
            return Vector2.Zero;
        }

		public static bool LineCross(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			// Equal coordinates are spread apart by 1 each way so that slopes stay finite and
			// nonzero; for example, a vertical segment at x = 5 becomes x1 = 6, x2 = 4.
			if (x1 == x2)
			{
				x1++;
				x2--;
			}
			if (x3 == x4)
			{
				x3--;
				x4++;
			}
			if (y1 == y2)
			{
				y1--;
				y2++;
			}
			if (y3 == y4)
			{
				y3++;
				y4--;
			}

			//calculate slopes
			float m1, m2;
			// Both branches give the same slope; they only order the differences so the divisor is
			// positive.
			if (x2 > x1)
				m1 = (y2 - y1) / (x2 - x1);
			else
				m1 = (y1 - y2) / (x1 - x2);
			if (x4 > x3)
				m2 = (y4 - y3) / (x4 - x3);
			else
				m2 = (y3 - y4) / (x3 - x4);

			float b1 = y1 - m1 * x1;
			float b2 = y3 - m2 * x3;

			//get x and y positions of the cross
			float y, x, max1, min1, max2, min2;
			// Intersects the two infinite lines. When the slopes are equal, x becomes infinity or
			// NaN, every strict comparison below fails, and the method returns false.
			x = (b2 - b1) / (m1 - m2);
			y = m1 * x + b1;

			//make sure that the the x and y points are allowed within thier respective line segments
			//first check if they are within the bounds of the larger side
			max1 = Math.Max(x1, x2);
			min1 = Math.Min(x1, x2);
			max2 = Math.Max(x3, x4);
			min2 = Math.Min(x3, x4);
			// The bounds are strict, so lines that meet exactly at an endpoint or at a segment's
			// extreme x do not count as crossing.
			if (x < max1 && x > min1 && x < max2 && x > min2)
			{
				//repeat for Y
				max1 = Math.Max(y1, y2);
				min1 = Math.Min(y1, y2);
				max2 = Math.Max(y3, y4);
				min2 = Math.Min(y3, y4);
				if (y < max1 && y > min1 && y < max2 && y > min2)
				{
					//collision occurs
					return true;
				}
			}
			return false;
		}

		/// <summary>
		///  Function returns whether or not a point is in the bounds of a polygon
		/// </summary>
		/// <param name="point">The point to be checked</param>
		/// <param name="poly">The polygon to check against</param>
		/// <returns>Whether or not the point is within the polygon</returns>
		public static bool PointInPolygon(Vector2 point, Polygon2D poly)
		{
			// Even-odd rule: each polygon edge that the point's vertical ray crosses flips this
			// flag.
			bool inside = false;
			if (poly.Points.Count >= 3)
			{
				// Vertices are truncated to ints; starting from the last vertex pairs the closing
				// edge with the first vertex.
				Point old_point = new Point((int)poly.Points[poly.Points.Count - 1].X,
					(int)poly.Points[poly.Points.Count - 1].Y);
				for (int i = 0; i < poly.Points.Count; i++)
				{
					Point new_point = new Point((int)poly.Points[i].X,
						(int)poly.Points[i].Y);
					Point p1, p2;
					if (new_point.X > old_point.X)
					{
						p1 = old_point;
						p2 = new_point;
					}
					else
					{
						p1 = new_point;
						p2 = old_point;
					}
					// The first test holds when the edge spans point.X on a half-open interval, so
					// a shared vertex is not counted twice. The second compares cross-multiplied
					// values to see whether point.Y is below the edge's Y at point.X; this is
					// valid because p2.X > p1.X whenever the span test holds, and long avoids int
					// overflow.
					if ((new_point.X < point.X) == (point.X <= old_point.X)
						&& ((long)point.Y - (long)p1.Y) * (long)(p2.X - p1.X)
						< ((long)p2.Y - (long)p1.Y) * (long)(point.X - p1.X))
					{
						inside = !inside;
					}
					old_point = new_point;
				}
				return inside;
			}
			else
				return false;
		}
    }
}
