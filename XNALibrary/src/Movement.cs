/*
 * Steers a point toward a target in 2D using angles from Math.Atan2. FaceTarget measures the angle
 * from the target toward the object, and MoveDirection negates the speed so that a step along that
 * angle heads back toward the target. MoveTarget chains the two to advance one step, and
 * IsAtTarget uses that same step length as its arrival radius. TurnToTarget rotates a facing angle
 * by at most a set amount per call, taking the shorter way round. MoveTarget and IsAtTarget both
 * overwrite the shared static dir.
 */
#region Usings
using System;
using Microsoft.Xna.Framework;
#endregion

namespace XNALibrary
{
    /// <summary>
    /// FaceTarget():      Finds the direction of one object relative to another
    /// IsAtTarget():      Determines when an object is touching or approaching a target
    /// TurnToTarget():    Rotates an object towards the target
    /// MoveDirection():   Determine the distance an object can move in a specified time
    /// MoveTarget():      Takes an object and moves it to a specified point
    /// DirToVector():     Convert Direction to vector
    /// </summary>
	public static class Movement
    {
        /// <summary>
        /// Holds the last angle in radians computed by MoveTarget or IsAtTarget. It is shared by
        /// every caller, so it reflects only the most recent call.
        /// </summary>
        public static float dir;

        #region Methods

        /// <summary>
        /// Determines the angle to turn to face a given target.
        /// This angle is returned and should be passed to the helper,
        /// DirToVector(), to get an actual Xna vector representing the angle.
        /// </summary>
        /// <param name="objectPos">The position of the object.</param>
        /// <param name="targetPos">The position of the object's target.</param>
        public static float FaceTarget(Vector2 objectPos, Vector2 targetPos)
        {
            // Determine which way is hit by right angle law,
            // ie vector form calculated with pythagoras theorem.
            var x = objectPos.X - targetPos.X;
            // The difference runs object minus target, so the angle points from the target toward
            // the object. An object at (0,0) and a target at (10,0) give (-10,0) and an angle of
            // Pi.
            var y = objectPos.Y - targetPos.Y;
            //Use math's ATan2 function, because it handles all negatives automatically.
            return (float)Math.Atan2(y, x);
        }

        /// <summary>
        /// Convert Dir to vector
        /// </summary>
        public static Vector2 DirToVector(float dir)
        {
            // Gives a unit-length vector for an angle in radians: 0 gives (1,0) and Pi/2 gives
            // (0,1).
            return new Vector2((float)Math.Cos(dir), (float)Math.Sin(dir));
        }

        /// <summary>
        /// Rotates an object towards the target.
        /// A target angle is determined and the object
        /// is rotated towards it until it is facing directly 
        /// at it.
        /// </summary>
        /// <param name="objectPos"></param>
        /// <param name="targetPos"></param>
        /// <param name="objectRot"></param>
        /// <param name="turnSpeed"></param>
        public static float TurnToTarget(Vector2 objectPos, Vector2 targetPos, float objectRot, float turnSpeed)
        {
            // Uses the same angle convention as FaceTarget, so objectRot has to be measured the
            // same way, pointing from the target toward the object.
            var x = objectPos.X - targetPos.X;
            var y = objectPos.Y - targetPos.Y;
            var targetAngle = (float)Math.Atan2(y, x);
            // Wrapping picks the shorter way round. With a target angle of 3.0 and objectRot of
            // -3.0, the raw difference of 6.0 becomes about -0.28, a small turn instead of almost
            // a full circle.
            var toTurn = WrapAngle(targetAngle - objectRot);

            // Limits the turn per call. With objectRot 0, a wrapped difference of 3.0 and
            // turnSpeed 0.1, the result is 0.1. Once the remaining difference is under turnSpeed,
            // the result lands exactly on the target angle. The returned angle is not wrapped
            // itself, so it can leave -Pi..Pi over many turns.
            toTurn = MathHelper.Clamp(toTurn, -turnSpeed, turnSpeed);
            return objectRot + toTurn;
        }

        /// <summary>
        /// Wraps an angle into the range -Pi to Pi.
        /// </summary>
        private static float WrapAngle(float radians)
        {
            // Each loop shifts the value by a full turn until it lies in -Pi..Pi, so inputs
            // several turns away still come out in range. NaN fails both tests and is returned
            // unchanged.
            while (radians < -MathHelper.Pi)
            radians += MathHelper.TwoPi;
            while (radians > MathHelper.Pi)
            radians -= MathHelper.TwoPi;
            return radians;
        }

        /// <summary>
        /// Determines the distance that an object may be
        /// moved in a certain direction, ie the velocity
        /// of the object may be determine along a single vector.
        /// This determines the velocity should the object be moving
        /// in a straight direction, facing a target.
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="speed"></param>
        public static Vector2 MoveDirection(float direction, float speed)
        {
            // Speed is negated because FaceTarget's angle points away from the target. For angle
            // Pi and speed 2 this yields about (2,0), a step toward a target on the right.
            return new Vector2((float)Math.Cos(direction) * -speed, (float)Math.Sin(direction) * -speed);
        }

        /// <summary>
        /// Moves an object towards its target.
        /// Due to the vector form, the crosses object can instead be
        /// represented by a right angled triangle with hit as X and miss
        /// as Y. The x/y co-ordinates of the hit and miss can be added to the
        /// linear x/y co-ordinates of the bullet to simulate movement.
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="target"></param>
        /// <param name="speed"></param>
        public static Vector2 MoveTarget(Vector2 pos, Vector2 target, float speed)
        {
            //Call facetarget method to determine which way should be faced.
            dir = FaceTarget(pos, target);

            //Call movedirection method to determine the velocity at which
            //the object should move along that vector.
            var dirVec = MoveDirection(dir, speed);

            //Add x/y of distance triangle to the x/y of the object.
            pos += dirVec;
            // The position always moves by the full speed, even when the target is closer than
            // that. IsAtTarget, which uses the same speed as its radius, tells when the next step
            // would reach or pass the target.
            return pos;
        }
        
        /// <summary>
        /// Determines when the object has reached the target. This is
        /// done by creating an imaginary circle around the target with
        /// a radius determined by the velocity of the object. With each
        /// move, the object is moved beyond this circle, or if it has
        /// a slower velocity, it is moved towards the target.
        /// When the object is toured within the imaginary circle, the
        /// object is considered to have reached the target.
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="target"></param>
        /// <param name="speed"></param>
        public static bool IsAtTarget(Vector2 pos, Vector2 target, float speed)
        {
            // Only the length of the step is used below, so computing the angle here mainly serves
            // to update the shared dir field.
            dir = FaceTarget(pos, target);
            var dirVec = MoveDirection(dir, speed);
            var distToTarget = pos - target;

            // The step's length equals the absolute speed, because the cos/sin pair is unit
            // length. Pos (0,0), target (3,0) and speed 5 compare 3 against 5, so the result is
            // true; with speed 2 it is false. A position equal to the target always gives true.
            if (!(distToTarget.Length() > dirVec.Length()))
            return true;

            return false;
        }

        #endregion
	}
}
