/*
 * Moves and turns a first-person camera from player one's keyboard and gamepad input each time
 * HandleInput is called. Stick readings requested with the flag set to true change the yaw and
 * pitch angles. These angles and the roll angle are combined into one rotation. Stick readings
 * requested with the flag set to false, the arrow keys and the D-pad then move the position along
 * directions turned by that rotation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class FPSCamera3D : Camera3D
    {
        public FPSCamera3D(Viewport viewport, Vector3 position, Vector3 target)
                            : base(viewport, position, target)
        {
        }

        public void HandleInput(InputManager input)
        {
            // Gamepad Control
            rotationY -= input.ThumbStickPositionX(PlayerIndex.One, true) / 10;
            rotationX -= input.ThumbStickPositionY(PlayerIndex.One, true) / 10;

            System.Diagnostics.Debug.WriteLine(input.ThumbStickPositionX(PlayerIndex.One, false).ToString());

            // Yaw about Up, then pitch about Right, then roll about Z, so movement follows the
            // direction the camera faces.
            Quaternion quat = Quaternion.CreateFromAxisAngle(Vector3.Up, rotationY) *
                            Quaternion.CreateFromAxisAngle(Vector3.Right, rotationX) *
                            Quaternion.CreateFromAxisAngle(Vector3.UnitZ, rotationZ);

            Vector3 motion = Vector3.Transform(new Vector3(
                                input.ThumbStickPositionX(PlayerIndex.One, false),
                                0f, input.ThumbStickPositionY(PlayerIndex.One, false)), quat);

            // Steps are a fifteenth of the turned vector per call and are not scaled by elapsed
            // time, so the speed depends on how often HandleInput is called.
            Position += motion / 15;

            Vector3 forwards;
            // Opposite directions are applied independently, so holding Up and Down together
            // leaves the position unchanged.
            if (input.isKeyDown(Keys.Up) || input.IsButtonDown(PlayerIndex.One, Buttons.DPadUp))
            {
                forwards = Vector3.Transform(forward, quat);
                Position += forwards / 15;
            }

            if (input.isKeyDown(Keys.Down) || input.IsButtonDown(PlayerIndex.One, Buttons.DPadDown))
            {
                forwards = Vector3.Transform(forward, quat);
                Position -= forwards / 15;
            }

            if (input.isKeyDown(Keys.Right) || input.IsButtonDown(PlayerIndex.One, Buttons.DPadRight))
            {
                forwards = Vector3.Transform(right, quat);
                Position += forwards / 15;
            }

            if (input.isKeyDown(Keys.Left) || input.IsButtonDown(PlayerIndex.One, Buttons.DPadLeft))
            {
                forwards = Vector3.Transform(right, quat);
                Position -= forwards / 15;
            }
        }
    }
}
