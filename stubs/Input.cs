// Stand-in for the XNA Framework 3.1 host: keyboard, pads and mouse. Nothing is down and no pad is
// connected until a test or example sets it through the input ports Keyboard.SetState and GamePad.SetState.
using System;
using System.Linq;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    public enum Keys { None, Up, Down, Left, Right, W, A, S, D, I, J, K, L, NumPad2, NumPad4, NumPad6, NumPad8, F, H, P, Escape, F10, Enter, Space, RightShift, Add, Subtract }

    [Flags]
    public enum Buttons { None = 0, DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32, A = 64, B = 128, X = 256, Y = 512, RightShoulder = 1024 }

    public struct KeyboardState
    {
        readonly Keys[] pressed;
        public KeyboardState(params Keys[] keys) { pressed = keys; }
        public bool IsKeyDown(Keys key) { return pressed != null && pressed.Contains(key); }
        public bool IsKeyUp(Keys key) { return !IsKeyDown(key); }
    }

    public static class Keyboard
    {
        static KeyboardState state;
        public static KeyboardState GetState() { return state; }
        /// <summary>Input port: the keys that are down from now on.</summary>
        public static void SetState(KeyboardState keyboardState) { state = keyboardState; }
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left, Right;
    }

    public struct GamePadButtons
    {
        public ButtonState A, B, Y, Back, Start, RightShoulder;
    }

    public struct GamePadState
    {
        readonly Buttons down;
        public bool IsConnected { get; }
        public GamePadThumbSticks ThumbSticks { get; }

        /// <summary>A connected pad with these buttons down.</summary>
        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger, params Buttons[] buttons)
        {
            // The two trigger arguments are accepted and dropped, while XNA keeps them in the
            // state's Triggers.
            IsConnected = true;
            ThumbSticks = new GamePadThumbSticks { Left = leftThumbStick, Right = rightThumbStick };
            down = buttons.Aggregate(Input.Buttons.None, (all, button) => all | button);
        }

        ButtonState State(Buttons button) { return (down & button) != 0 ? ButtonState.Pressed : ButtonState.Released; }

        public GamePadDPad DPad
        {
            get { return new GamePadDPad { Up = State(Input.Buttons.DPadUp), Down = State(Input.Buttons.DPadDown), Left = State(Input.Buttons.DPadLeft), Right = State(Input.Buttons.DPadRight) }; }
        }

        public GamePadButtons Buttons
        {
            get { return new GamePadButtons { A = State(Input.Buttons.A), B = State(Input.Buttons.B), Y = State(Input.Buttons.Y), Back = State(Input.Buttons.Back), Start = State(Input.Buttons.Start), RightShoulder = State(Input.Buttons.RightShoulder) }; }
        }
    }

    public static class GamePad
    {
        static readonly GamePadState[] states = new GamePadState[4];
        public static GamePadState GetState(PlayerIndex playerIndex) { return states[(int)playerIndex]; }
        /// <summary>Input port: the pad's state from now on.</summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state) { states[(int)playerIndex] = state; }
    }

    public struct MouseState
    {
        public int X, Y;
        public ButtonState LeftButton, RightButton;
    }

    public static class Mouse
    {
        /// <summary>
        /// The mouse always reports the origin with both buttons released. Unlike Keyboard and
        /// GamePad, there is no port to set it.
        /// </summary>
        public static MouseState GetState() { return new MouseState(); }
    }
}
