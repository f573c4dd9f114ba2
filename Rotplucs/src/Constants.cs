/*
 * Holds shared, writable window, camera, shape and cone settings as static fields.
 */
using Microsoft.Xna.Framework;

namespace Rotplucs
{
    public static class Constants
    {
        public static Point WindowSize;
        public static Vector3 StartingCameraPos = new Vector3(-500, 400, 2000);
        public static Vector3 PolyShapeSize = new Vector3(400, 340, 200);
        public static Vector3 PolyShapePos = new Vector3(0, 0, 0);
        /// <summary>
        /// Y stays 0 until InitializeResolutionByWidth derives it from the width.
        /// </summary>
        public static Point WindowResolution = new Point(1280,0);
        public static int ConeHeight = 1000;
    }
}
