using System;
using Microsoft.Xna.Framework;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Rotplucs
{
    /// <summary>
    /// Bridges a 3D motion controller into the app by subclassing a window procedure and caching
    /// the latest translation and rotation.
    /// </summary>
    public class _3DxConnection
    {
        const int GWL_WNDPROC = (-4);

        // the mouse driver class
        public static _3DxMouse._3DxMouse my3DxMouse;
        /// <summary>
        /// Holds the window procedure that was replaced; HookProc forwards every message to it.
        /// </summary>
        static IntPtr prevWndProc;


        #region dll imports


        #region unmanaged

        // user32.dll definitions to create the window message hook
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, WndProc newProc);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CallWindowProc(
            IntPtr lpPrevWndFunc,
            IntPtr hWnd,
            uint Msg,
            IntPtr wParam,
            IntPtr lParam);

        #endregion

        /// <summary>
        /// Kept in a static field so the delegate passed to native code is not garbage collected
        /// while the hook is installed.
        /// </summary>
        static readonly WndProc StaticWndProcDelegate = HookProc;

        private delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        #endregion


        #region 3dx

        Vector3 tv;
        Vector3 rv;
        public bool Reset=false;
        
        #endregion



        // main function that needs to be called by the implementing application

        // it is assumed that windowHandle is the message hWnd for your window



        public bool Start3Dx(IntPtr windowHandle)
        {
            // create a new instance of the class
            my3DxMouse = new _3DxMouse._3DxMouse(windowHandle);

            // if no mouse, then exit. Any other failures will cause an exception
            int numMice = my3DxMouse.EnumerateDevices();

            // Returns false without hooking the window when no device is found.
            if (numMice == 0)
                return false;

            // find the hWnd's old wndProc and replace it with the static one that I have defined here
            prevWndProc = new IntPtr(SetWindowLong(windowHandle, GWL_WNDPROC, StaticWndProcDelegate));
            my3DxMouse.MotionEvent += MotionEvent;
            my3DxMouse.ButtonEvent += ButtonEvent;
            return true;
        }

        private void MotionEvent(object sender, _3DxMouse._3DxMouse.MotionEventArgs e)
        {
            if(e.TranslationVector != null)
            {
                tv.X = e.TranslationVector.X;
                // Y and Z are negated on both vectors to match the scene's axis directions.
                tv.Y = -e.TranslationVector.Y;
                tv.Z = -e.TranslationVector.Z; 
            }
            if(e.RotationVector != null)
            {
                rv.X = e.RotationVector.X;
                rv.Y = -e.RotationVector.Y;
                rv.Z = -e.RotationVector.Z;
            }
        }

        private void ButtonEvent(object sender, _3DxMouse._3DxMouse.ButtonEventArgs e)
        {
            Reset=false;
            // Reset is true only while the last button event has mask 2; any other button event
            // clears it.
            if (e.ButtonMask.Mask == 2)
                Reset = true;
        }

        // this static method is called on all the system wndProc events
        // I only process the controller mesages with the myMouse.ProcessMessage method call
        // the wParam and lParam must be the 2 System message params


        public static IntPtr HookProc(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            // call the proper window procedure

            IntPtr val = CallWindowProc(prevWndProc, hwnd, msg, wParam, lParam);

            // Messages that arrive before Start3Dx creates the device are only forwarded.
            if(my3DxMouse!=null)
            {
                my3DxMouse.ProcessMessage(hwnd, msg, wParam, lParam);


            }
            return val;

        }


        internal Vector3 GetRotationOffset()
        {
            // Rotation X and Y are deliberately swapped here.
            return new Vector3 { Y = Pow2(rv.X/1000f), X = Pow2(rv.Y/1000f), Z = Pow2(rv.Z/1000f)};
        }

        internal Vector3 GetPositionOffset()
        {
            return new Vector3 { X=Pow2(tv.X/40f),Y = Pow2(tv.Y/40f),Z=Pow2(tv.Z/40f) };
        }
        /// <summary>
        /// Squares while keeping the sign, so small deflections move gently, e.g. 0.5 gives 0.25
        /// and -2 gives -4.
        /// </summary>
        private static float Pow2(float p)
        {
            return Math.Sign(p)*p*p;
        }
    }
}
