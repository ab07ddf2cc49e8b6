/*
 * Gamepad stand-in for a machine that has none. Loaded into the game through DOTNET_STARTUP_HOOKS,
 * it attaches an SDL2 virtual game controller, which MonoGame then sees as player one's pad, and
 * makes it follow the keyboard: Space holds the right trigger; I, J, K and L push the right stick
 * up, left, down and right. Everything else on the pad stays at rest. The game knows nothing of it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

internal class StartupHook
{
    const string Sdl = "SDL2";
    const uint SDL_INIT_JOYSTICK = 0x200;
    const uint SDL_INIT_GAMECONTROLLER = 0x2000;
    const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;

    // SDL's game controller axes, in the standard mapping of a virtual controller.
    const int RightX = 2, RightY = 3, LeftTrigger = 4, RightTrigger = 5;
    // SDL scancodes.
    const int ScancodeI = 12, ScancodeJ = 13, ScancodeK = 14, ScancodeL = 15, ScancodeSpace = 44;

    [DllImport(Sdl)] static extern int SDL_InitSubSystem(uint flags);
    [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    [DllImport(Sdl)] static extern IntPtr SDL_GetKeyboardState(IntPtr numkeys);

    public static void Initialize()
    {
        // The same libSDL2 that MonoGame loads, from the game's runtimes folder.
        string rid = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? "linux-arm64" : "linux-x64";
        IntPtr library = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "runtimes", rid, "native", "libSDL2-2.0.so.0"));
        NativeLibrary.SetDllImportResolver(typeof(StartupHook).Assembly, (name, assembly, path) => library);

        SDL_InitSubSystem(SDL_INIT_JOYSTICK | SDL_INIT_GAMECONTROLLER);
        int device = SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, 15, 0);
        IntPtr pad = SDL_JoystickOpen(device);

        // A trigger's axis runs from -32768 (released) to 32767 (held).
        SDL_JoystickSetVirtualAxis(pad, LeftTrigger, short.MinValue);
        SDL_JoystickSetVirtualAxis(pad, RightTrigger, short.MinValue);

        Thread follower = new Thread(() => FollowKeyboard(pad));
        follower.IsBackground = true;
        follower.Start();
    }

    static void FollowKeyboard(IntPtr pad)
    {
        while (true)
        {
            IntPtr keys = SDL_GetKeyboardState(IntPtr.Zero);
            SDL_JoystickSetVirtualAxis(pad, RightTrigger, Held(keys, ScancodeSpace) ? short.MaxValue : short.MinValue);
            SDL_JoystickSetVirtualAxis(pad, RightX, Axis(keys, ScancodeJ, ScancodeL));
            SDL_JoystickSetVirtualAxis(pad, RightY, Axis(keys, ScancodeI, ScancodeK));
            Thread.Sleep(10);
        }
    }

    static bool Held(IntPtr keys, int scancode)
    {
        return Marshal.ReadByte(keys, scancode) != 0;
    }

    static short Axis(IntPtr keys, int negative, int positive)
    {
        if (Held(keys, positive)) return short.MaxValue;
        if (Held(keys, negative)) return short.MinValue;
        return 0;
    }
}
