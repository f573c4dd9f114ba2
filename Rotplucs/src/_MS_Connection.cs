/*
 * Wraps a single static MicroScribe object created by StartMS and converts its tip data into scene
 * coordinates, a screen point and button states; StartMS must succeed before the other methods are
 * called.
 */
using System;

using SlimDX.DirectInput;

using Microsoft.Xna.Framework;

namespace Rotplucs
{
    public class _MS_Connection
    {
        public static _MicroScribe myMicroScribe;

        internal bool StartMS(IntPtr windowHandle)
        {
            myMicroScribe = new _MicroScribe(windowHandle);

            if (!myMicroScribe.isConnected)
                return false;
            return true;
        }

        internal Point GetPosition2D()
        {
            Vector3 position = GetPosition3D();

            // Tip X 1 and Z 2 map to the point (1344, 962).
            return new Point((int)(position.X * 64) + 1280, 1024 - (int)(position.Z * 31));
        }

        internal Vector3 GetPosition3D()
        {
            Vector3 position = myMicroScribe.GetTipPosition();

            // Scales by 50, negates X and swaps Y with Z, so tip (1,2,3) becomes (-50,150,100).
            position *= 50;

            position = new Vector3(position.X*-1, position.Z, position.Y);
            return position;
        }

        internal Vector3 GetRotation3D()
        {
            Vector3 orientation = myMicroScribe.GetTipOrientation();
            orientation = new Vector3(orientation.X*-1, orientation.Z*-1, orientation.Y*-1);
            return orientation;
        }

        internal bool GetLeftButton()
        {
            return myMicroScribe.IsButtonLeft();
        }

        internal bool GetRightButton()
        {
            return myMicroScribe.IsButtonRight();
        }
    }
}
