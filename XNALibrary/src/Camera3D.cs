/*
 * Base for 3D cameras: a position, the yaw, pitch and roll angles that a derived camera turns, and
 * the forward and right directions it moves along before they are turned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class Camera3D
    {
        private Vector3 position;
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        protected float rotationX;
        protected float rotationY;
        protected float rotationZ;

        /// <summary>
        /// The unit direction from the starting position toward the target.
        /// </summary>
        protected Vector3 forward;
        /// <summary>
        /// The unit direction to the right of forward, level with the ground.
        /// </summary>
        protected Vector3 right;

        public Camera3D(Viewport viewport, Vector3 position, Vector3 target)
        {
            this.position = position;
            forward = Vector3.Normalize(target - position);
            right = Vector3.Normalize(Vector3.Cross(forward, Vector3.Up));
        }
    }
}
