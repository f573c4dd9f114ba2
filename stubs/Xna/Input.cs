// Stand-in for the XNA 4.0 framework (renderer and game loop not rebuilt): keyboard from WinForms key messages.
using System;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Windows virtual-key codes, as in XNA.
    /// </summary>
    public enum Keys
    {
        Back = 8, Enter = 13, Space = 32, End = 35, Home, Left, Up, Right, Down,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum ButtonState { Released, Pressed }

    public struct KeyboardState
    {
        readonly bool[] _down;
        internal KeyboardState(bool[] down) { _down = down; }
        public bool IsKeyDown(Keys key) => _down != null && _down[(int)key & 255];
    }

    /// <summary>
    /// The keys held while a window of the program has focus, seen by a message filter of the game loop.
    /// </summary>
    public static class Keyboard
    {
        static readonly bool[] Down = new bool[256];
        // Pressed since the last GetState, so a tap shorter than a frame is still seen once.
        static readonly bool[] Tapped = new bool[256];

        public static KeyboardState GetState()
        {
            if (Form.ActiveForm == null) Array.Clear(Down, 0, 256);
            var state = new bool[256];
            for (int k = 0; k < 256; k++) state[k] = Down[k] || Tapped[k];
            Array.Clear(Tapped, 0, 256);
            return new KeyboardState(state);
        }

        internal static void Listen() => Application.AddMessageFilter(new Filter());

        class Filter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                // WM_KEYDOWN, WM_KEYUP, WM_SYSKEYDOWN, WM_SYSKEYUP
                int k = (int)m.WParam & 255;
                if (m.Msg == 0x100 || m.Msg == 0x104) Down[k] = Tapped[k] = true;
                if (m.Msg == 0x101 || m.Msg == 0x105) Down[k] = false;
                return false;
            }
        }
    }

    public struct MouseState
    {
        public int X { get; }
        public int Y { get; }
        public ButtonState LeftButton { get; }
        public ButtonState RightButton { get; }

        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton, ButtonState rightButton, ButtonState xButton1, ButtonState xButton2)
        {
            X = x;
            Y = y;
            LeftButton = leftButton;
            RightButton = rightButton;
        }
    }
}
