/*
 * Gathers keyboard, mouse and optional device input behind one set of static queries. Load starts
 * each device connection and nulls any that fails to start, and every query tests for null to
 * choose between the device and the plain mouse or keyboard. Update must run each frame before the
 * queries, since it refreshes the keyboard snapshot and the _CS2 state that IsResetWidoku reads.
 * The is* flags let other code request an action once: the matching query returns true a single
 * time and clears the flag.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Rotplucs.Input
{
    public static class MyInput
    {
        public static _3DxConnection _3Dx;
        public static _MS_Connection _MS;
        public static _CS2Connection _CS2;

        public static KeyboardState _Keyboard;
        static MouseState _Mouse;

        public static bool isCofnij = false;
        public static bool isPowtorz = false;
        public static bool isZapis = false;
        public static bool isOdczyt = false;
        public static bool isReset = false;
        public static bool isNew = false;

        public static int ConeAngle;

        public static void SetState(int x, int y, ButtonState left, ButtonState right)
        {
            // Scales a window pixel to the render resolution, e.g. with a window 800 wide and a
            // resolution 1600 wide, x = 100 becomes 200.
            x = (int)((double)(x * Constants.WindowResolution.X) / Constants.WindowSize.X);
            y = (int)((double)(y * Constants.WindowResolution.Y) / Constants.WindowSize.Y);
            // The scroll wheel, middle and extra buttons are passed as zero, which is Released.
            _Mouse = new MouseState(x, y, 0, left, 0, right,0,0);
        }

        public static void Load(IntPtr windowHandle)
        {
            // Each device object that fails its start call is set to null here, which the queries
            // later take to mean that device is absent.
            _3Dx = new _3DxConnection();
            if (!_3Dx.Start3Dx(windowHandle)) _3Dx = null;
            _CS2 = new _CS2Connection();
            if (!_CS2.StartCS2()) _CS2 = null;
            _MS = new _MS_Connection();
            if (!_MS.StartMS(windowHandle)) _MS = null;

            CameraInput.Reset();
        }
        public static void Update()
        {
            // One snapshot per frame; all key checks below read this snapshot, not the live
            // keyboard.
            _Keyboard = Keyboard.GetState();
            if(_CS2 != null) _CS2.Update();
            CameraInput.Update();
        }
        #region File Edit Start
        /// <summary>
        /// A pending flag is consumed and reported once; otherwise the result follows the key, so
        /// it is true on every frame while Back is held.
        /// </summary>
        internal static bool IsCofnijEdycje()
        {
            if (isCofnij)
            {
                isCofnij = false;
                return true;
            }
            return _Keyboard.IsKeyDown(Keys.Back);
        }
        internal static bool IsPowtorzEdycje()
        {
            if (isPowtorz)
            {
                isPowtorz = false;
                return true;
            }
            return _Keyboard.IsKeyDown(Keys.Enter);
        }

        internal static bool IsZapisRzezbe()
        {
            if (isZapis)
            {
                isZapis = false;
                return true;
            }
            return _Keyboard.IsKeyDown(Keys.Space);
        }
        internal static bool IsOdczytRzezbe()
        {
            if (isOdczyt)
            {
                isOdczyt = false;
                return true;
            }
            return _Keyboard.IsKeyDown(Keys.O);
        }
        internal static bool IsResetWidoku()
        {
            if (isReset)
            {
                isReset = false;
                return true;
            }
            // Besides R, the reset button of either device also triggers a view reset.
            if (_3Dx != null && _3Dx.Reset) return true;
            if (_CS2 != null && _CS2.Reset) return true;
            return _Keyboard.IsKeyDown(Keys.R);
        }
        internal static bool IsNewPolyShape()
        {
            if (isNew)
            {
                isNew = false;
                return true;
            }
            return false;
        }
        #endregion
        #region Hit
        /// <summary>
        /// When _MS is present its button alone decides, and the plain mouse button is ignored.
        /// </summary>
        internal static bool IsCuttingStart()
        {
            if (_MS != null)
            {
                if (_MS.GetLeftButton()) return true;
                else return false;
            }
            return _Mouse.LeftButton == ButtonState.Pressed;
        }
        internal static bool IsHittingStart()
        {
            if (_MS != null)
            {
                if (_MS.GetRightButton()) return true;
                else return false;
            }
            return _Mouse.RightButton == ButtonState.Pressed;
        }
        internal static Point GetCursorPos()
        {
            if (_MS != null) return _MS.GetPosition2D();
            else return new Point(_Mouse.X,_Mouse.Y);
        }

        internal static Vector3 Get3DPos()
        {
            if (_MS != null) return _MS.GetPosition3D();
            else {
                // Moves the origin to the screen centre with y pointing up, e.g. at 800x600 a
                // cursor at (500, 100) becomes (100, 200), before CameraInput.Poprawka adjusts it.
                float _x = _Mouse.X - Constants.WindowResolution.X / 2;
                float _y = Constants.WindowResolution.Y / 2 - _Mouse.Y;
                return CameraInput.Poprawka(new Vector3(_x, _y, 0)); 
            }
        }
        internal static Vector3 Get3DRot()
        {
            Vector3 rotate;
            if(_MS != null)
            {
                rotate = _MS.GetRotation3D();
                rotate.X = -rotate.X; // bo w lewo nie działa w prawą i w prawo nie działa w lewą 
            }
            else  rotate = CameraInput.rotationVector();
            // Only the direction is kept, which Hit.HitSurface uses as the cone axis.
            rotate.Normalize();
            //odwrócenie kameraWidok by uzyskać wektor 3D w skierowany w stronę wskazn
            return rotate;
        }
        #endregion
    }


}
