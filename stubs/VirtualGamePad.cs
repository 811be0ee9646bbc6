// Stand-in for the Xbox 360 pad, which these machines lack: an SDL virtual game controller in the
// SDL2 library that MonoGame already loads, so GamePad.GetState reports a connected pad and the
// game's own input code runs unchanged. Each frame the keyboard sets the pad's buttons and sticks
// (the key table is in README.md); U unplugs the pad and plugs it back. A real pad keeps working
// beside it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class VirtualGamePad : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickIsVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_NumJoysticks();
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// SDL's game controller buttons in SDL's own order, from A (0) to D-pad right (14).
        /// </summary>
        static readonly Buttons[] sdlButtons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton,
            Buttons.Start, Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

        static readonly Dictionary<Keys, Buttons> keyTable = new Dictionary<Keys, Buttons>
        {
            { Keys.A, Buttons.A }, { Keys.B, Buttons.B }, { Keys.X, Buttons.X }, { Keys.Y, Buttons.Y },
            { Keys.Escape, Buttons.Back }, { Keys.Enter, Buttons.Start },
            { Keys.Q, Buttons.LeftShoulder }, { Keys.E, Buttons.RightShoulder },
            { Keys.Up, Buttons.DPadUp }, { Keys.Down, Buttons.DPadDown }, { Keys.Left, Buttons.DPadLeft }, { Keys.Right, Buttons.DPadRight },
            { Keys.I, Buttons.LeftThumbstickUp }, { Keys.K, Buttons.LeftThumbstickDown },
            { Keys.J, Buttons.LeftThumbstickLeft }, { Keys.L, Buttons.LeftThumbstickRight },
            { Keys.PageUp, Buttons.RightThumbstickUp }, { Keys.PageDown, Buttons.RightThumbstickDown },
        };

        IntPtr joystick;
        KeyboardState previousKeys;

        public VirtualGamePad(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            Plug(true);
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keys = Keyboard.GetState();
            if (keys.IsKeyDown(Keys.U) && !previousKeys.IsKeyDown(Keys.U))
                Plug(joystick == IntPtr.Zero);
            // Only a change of keys sets the pad, so the pad holds whatever was set last.
            if (keys != previousKeys)
            {
                Buttons held = 0;
                foreach (KeyValuePair<Keys, Buttons> key in keyTable)
                    if (keys.IsKeyDown(key.Key))
                        held |= key.Value;
                Hold(held);
            }
            previousKeys = keys;
            base.Update(gameTime);
        }

        /// <summary>
        /// Attaches the pad, or detaches it as if its cable were pulled.
        /// </summary>
        public void Plug(bool connected)
        {
            if (connected && joystick == IntPtr.Zero)
                joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, sdlButtons.Length, 0));
            else if (!connected && joystick != IntPtr.Zero)
            {
                SDL_JoystickClose(joystick);
                joystick = IntPtr.Zero;
                for (int i = 0; i < SDL_NumJoysticks(); i++)
                    if (SDL_JoystickIsVirtual(i) != 0)
                        SDL_JoystickDetachVirtual(i);
            }
        }

        /// <summary>
        /// Holds exactly the given buttons and stick directions down; everything else is released.
        /// </summary>
        public void Hold(Buttons held)
        {
            if (joystick == IntPtr.Zero)
                return;
            for (int i = 0; i < sdlButtons.Length; i++)
                SDL_JoystickSetVirtualButton(joystick, i, (byte)((held & sdlButtons[i]) != 0 ? 1 : 0));
            // SDL's axes are left X, left Y, right X, right Y; its Y grows downward.
            SDL_JoystickSetVirtualAxis(joystick, 0, Axis(held, Buttons.LeftThumbstickRight, Buttons.LeftThumbstickLeft));
            SDL_JoystickSetVirtualAxis(joystick, 1, Axis(held, Buttons.LeftThumbstickDown, Buttons.LeftThumbstickUp));
            SDL_JoystickSetVirtualAxis(joystick, 2, Axis(held, Buttons.RightThumbstickRight, Buttons.RightThumbstickLeft));
            SDL_JoystickSetVirtualAxis(joystick, 3, Axis(held, Buttons.RightThumbstickDown, Buttons.RightThumbstickUp));
        }

        static short Axis(Buttons held, Buttons positive, Buttons negative)
        {
            if ((held & positive) != 0)
                return short.MaxValue;
            if ((held & negative) != 0)
                return -short.MaxValue;
            return 0;
        }
    }
}
