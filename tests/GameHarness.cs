/*
 * Runs the game one frame at a time for the tests, on the test's own thread, under the display
 * that xvfb-run gives. Keys are held through the keyboard state that MonoGame's SDL platform keeps,
 * and the pad is an SDL2 virtual game controller that MonoGame sees as player one's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class GameHarness : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public readonly Backyard_Battles.Game Game;
        readonly object platform;
        readonly MethodInfo pumpEvents;
        readonly List<Keys> keys;
        public readonly VirtualPad Pad;

        static GameHarness()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "backyard-tests-" + Environment.ProcessId));
        }

        /// <summary>
        /// Starts the game (its Initialize and first frame) in trial mode, or purchased when asked.
        /// </summary>
        public GameHarness(bool purchased = false)
        {
            SetPurchased(purchased);
            Game = new Backyard_Battles.Game();
            platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", Any).GetValue(Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", Any);
            keys = (List<Keys>)platform.GetType().GetField("_keys", Any).GetValue(platform);
            Game.RunOneFrame();
            Pad = new VirtualPad();
            Frames(2);
        }

        public static void SetPurchased(bool purchased)
        {
            typeof(Guide).GetField("isTrialMode", Any).SetValue(null, !purchased);
        }

        /// <summary>
        /// The volume of the XACT category "Default", which AudioManager.SoundVolumeAll sets.
        /// </summary>
        public static float DefaultCategoryVolume()
        {
            var engine = Get<Microsoft.Xna.Framework.Audio.AudioEngine>(GameManager.audio, "engine");
            return Get<float[]>(engine.GetCategory("Default"), "_volume")[0];
        }

        public static void SignOut()
        {
            object gamers = typeof(SignedInGamerCollection).GetField("gamers", Any).GetValue(Gamer.SignedInGamers);
            ((System.Collections.IList)gamers).Clear();
        }

        /// <summary>
        /// Runs that many frames, each one update of 1/60 s of game time and one draw, however
        /// long the frame takes here (the game's fixed-step Tick would catch up with extra updates).
        /// </summary>
        public void Frames(int count)
        {
            var game = typeof(Microsoft.Xna.Framework.Game);
            var timer = (System.Diagnostics.Stopwatch)game.GetField("_gameTimer", Any).GetValue(Game);
            for (int i = 0; i < count; i++)
            {
                pumpEvents.Invoke(platform, null);
                game.GetField("_accumulatedElapsedTime", Any).SetValue(Game, Game.TargetElapsedTime);
                game.GetField("_previousTicks", Any).SetValue(Game, timer.Elapsed.Ticks);
                Game.Tick();
            }
        }

        public void Seconds(double seconds)
        {
            Frames((int)Math.Ceiling(seconds * 60));
        }

        /// <summary>
        /// Holds the key down for the given number of frames, then lets it go for one.
        /// </summary>
        public void Press(Keys key, int frames = 1)
        {
            Hold(key);
            Frames(frames);
            Release(key);
            Frames(1);
        }

        public void Hold(Keys key)
        {
            keys.Add(key);
        }

        public void Release(Keys key)
        {
            keys.Remove(key);
        }

        /// <summary>
        /// Draws one screen, or whatever draw does, into a 1280x720 target and gives its pixels.
        /// </summary>
        public Color[] Render(Action draw)
        {
            var device = Game.GraphicsDevice;
            using (var target = new Microsoft.Xna.Framework.Graphics.RenderTarget2D(device, 1280, 720))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                draw();
                device.SetRenderTarget(null);
                var pixels = new Color[1280 * 720];
                target.GetData(pixels);
                return pixels;
            }
        }

        /// <summary>
        /// Presses a pad button for two frames, then lets it go for one.
        /// </summary>
        public void PressPad(int button)
        {
            Pad.Button(button, true);
            Frames(2);
            Pad.Button(button, false);
            Frames(1);
        }

        /// <summary>
        /// Whether the game was told to exit.
        /// </summary>
        public bool Exiting()
        {
            return Get<bool>(Game, "_shouldExit") || Get<int>(platform, "_isExiting") > 0;
        }

        /// <summary>
        /// From the trial screen, Continue starts the trial level.
        /// </summary>
        public Backyard_Battles.MainGameScreen StartTrialLevel()
        {
            Show("Company", "Trial");
            Press(Keys.Right);
            Press(Keys.Right);
            Press(Keys.A);
            Seconds(1.1);
            return Screen<Backyard_Battles.MainGameScreen>("MainGame");
        }

        public Screen Screen(string name)
        {
            var screens = (Dictionary<string, Screen>)typeof(ScreenManager).GetField("screens", Any).GetValue(GameManager.screens);
            return screens[name];
        }

        public T Screen<T>(string name) where T : Screen
        {
            return (T)Screen(name);
        }

        /// <summary>
        /// Names of the screens that run this frame: neither Hidden nor CoveredBy.
        /// </summary>
        public List<string> Running()
        {
            var screens = (Dictionary<string, Screen>)typeof(ScreenManager).GetField("screens", Any).GetValue(GameManager.screens);
            var running = new List<string>();
            foreach (var pair in screens)
                if (pair.Value.CurrentScreenState != XNALibrary.Screen.ScreenState.Hidden &&
                    pair.Value.CurrentScreenState != XNALibrary.Screen.ScreenState.CoveredBy)
                    running.Add(pair.Key);
            return running;
        }

        /// <summary>
        /// Shows a screen as the program does, through SwapScreen from the one now running, and
        /// lets its transition finish.
        /// </summary>
        public void Show(string from, string to)
        {
            GameManager.screens.SwapScreen(from, to);
            Seconds(1.1);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        static FieldInfo Field(object target, string name)
        {
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field;
            }
        }

        public void Dispose()
        {
            // MonoGame drops the pad when it sees it go, which keeps the next game's pad player one.
            Pad.Dispose();
            Frames(1);
            Game.Dispose();
            SetPurchased(false);
            SignOut();
            Backyard_Battles.Game.soundOn = true;
            Backyard_Battles.Game.musicOn = true;
        }
    }

    /// <summary>
    /// An SDL2 virtual game controller, as the README's gamepad stand-in attaches.
    /// </summary>
    public sealed class VirtualPad : IDisposable
    {
        const string Sdl = "SDL2";
        public const int LeftX = 0, LeftY = 1, RightX = 2, RightY = 3, LeftTrigger = 4, RightTrigger = 5;
        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14;

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        static VirtualPad()
        {
            string rid = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? "linux-arm64" : "linux-x64";
            IntPtr library = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "runtimes", rid, "native", "libSDL2-2.0.so.0"));
            NativeLibrary.SetDllImportResolver(typeof(VirtualPad).Assembly, (name, assembly, path) => name == Sdl ? library : IntPtr.Zero);
        }

        readonly int device;
        readonly IntPtr joystick;

        public VirtualPad()
        {
            device = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            joystick = SDL_JoystickOpen(device);
            Axis(LeftTrigger, -1);
            Axis(RightTrigger, -1);
        }

        /// <summary>
        /// Sets an axis from -1 to 1 (SDL's y axes point down; triggers rest at -1).
        /// </summary>
        public void Axis(int axis, float value)
        {
            SDL_JoystickSetVirtualAxis(joystick, axis, (short)Math.Clamp(value * 32767, -32768, 32767));
        }

        public void Button(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(joystick, button, (byte)(down ? 1 : 0));
        }

        public void Dispose()
        {
            SDL_JoystickClose(joystick);
            SDL_JoystickDetachVirtual(device);
        }
    }
}
