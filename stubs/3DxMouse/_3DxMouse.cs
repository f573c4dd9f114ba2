// Stand-in for the 3D mouse driver library (_3DxMouse): only the members that Rotplucs calls.
// No 3D mouse is attached to this machine, so EnumerateDevices finds none and no event is raised.
using System;

namespace _3DxMouse
{
    public class _3DxMouse
    {
        public class Axes
        {
            public float X, Y, Z;
        }

        public class Buttons
        {
            public int Mask;
        }

        public class MotionEventArgs : EventArgs
        {
            public Axes TranslationVector;
            public Axes RotationVector;
        }

        public class ButtonEventArgs : EventArgs
        {
            public Buttons ButtonMask;
        }

        public event EventHandler<MotionEventArgs> MotionEvent;
        public event EventHandler<ButtonEventArgs> ButtonEvent;

        public _3DxMouse(IntPtr windowHandle)
        {
        }

        /// <summary>
        /// Returns the number of attached 3D mice: none here.
        /// </summary>
        public int EnumerateDevices()
        {
            return 0;
        }

        /// <summary>
        /// Turns a device's window message into MotionEvent or ButtonEvent; with no device no
        /// message comes from one.
        /// </summary>
        public void ProcessMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
        }
    }
}
