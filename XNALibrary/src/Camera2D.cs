/*
 * Keeps a 2D camera's position, scale and rotation, and derives a view matrix and the visible
 * world rectangle from them. Both getters recompute on each read from the screen centre and size
 * held by GameManager.screens, so changes made through the setters or Move show on the next read.
 */
using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    public class Camera2D
    {
        //camera transform
        Matrix transform;
        //Getter for the transform
        public Matrix Transform
        {
            get
            {
                // A point goes through these steps in order: the screen centre is shifted to the
                // origin, the point is rotated by rotation radians, scaled, shifted by minus
                // position, and the centre is shifted back. The position shift comes after
                // scaling, so it is not multiplied by scale.
                return transform = Matrix.CreateTranslation(new Vector3(-GameManager.screens.screenCenter.X, -GameManager.screens.screenCenter.Y, 0)) *
                    Matrix.CreateRotationZ(this.rotation) *
                    Matrix.CreateScale(new Vector3(scale, scale, 0)) *
                    Matrix.CreateTranslation(new Vector3(-position.X, -position.Y, 0)) *
                    Matrix.CreateTranslation(new Vector3(GameManager.screens.screenCenter.X, GameManager.screens.screenCenter.Y, 0));
            }
        }

        //Getter for the view of the camera
        public Rectangle View
        {
            get
            {
                int width = GameManager.screens.screenWidth;
                int height = GameManager.screens.screenHeight;
                // Ignores scale and rotation. With a 1280x720 size, centre (640, 360) and position
                // (100, 50), this gives Rectangle(100, 50, 1280, 720).
                return new Rectangle((int)(position.X - width / 2 + GameManager.screens.screenCenter.X), (int)(position.Y - height / 2 + GameManager.screens.screenCenter.Y), width, height);
            }
        }

        public enum camStates { normal, zooming}
        public camStates currState = camStates.normal;

         
        //Camera scale , 1.0 is a normal amount, .5 is half , 2 is twice
        private float scale = 1.0f;
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        //Camera Position in the game world
        private Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        //Camera rotation for the transform
        private float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }


        public Camera2D(float scale, Vector2 position, float rotation)
        {
            this.scale = scale;
            this.position = position;
            this.rotation = rotation;
        }

        public void Move(Vector2 movement, bool absolute)
        {
            // True replaces the position with movement, and false adds movement to it.
            if (absolute)
                this.position = new Vector2(movement.X, movement.Y);
            else
                this.position += new Vector2(movement.X, movement.Y);
        }

        public void Zoom(Rectangle rect, TimeSpan time)
        {
        }
    }
}
