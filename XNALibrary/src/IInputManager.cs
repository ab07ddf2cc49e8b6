/*
 * Contract exposing the current keyboard state and an array of gamepad states.
 */
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public interface IInputManager
    {
        KeyboardState KeyboardState { get; }
        GamePadState[] GamePads { get; }
    }
}
