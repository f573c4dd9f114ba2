/*
 * Small math helpers: tolerance-based float and vector comparison, quaternion-to-angle conversion,
 * rotation extraction from a matrix, yaw-pitch-roll matrix creation and degree/radian conversion.
 * Most are extension methods on XNA types.
 */
using System;
using Microsoft.Xna.Framework;

namespace Rotplucs
{
    public static class Helper
    {
        public static bool Equals(float v1, float v2, float epsilon)
        {
            // The comparison is strict, so a difference exactly equal to epsilon counts as not
            // equal.
            return Math.Abs(v1 - v2) < epsilon;
        }

        public static bool Equals(Vector3 v1, Vector3 v2, float epsilon)
        {
            // Each axis is checked separately, so this is a per-component box test, not a distance
            // test.
            return Equals(v1.X, v2.X, epsilon) && Equals(v1.Y, v2.Y, epsilon) && Equals(v1.Z, v2.Z, epsilon);
        }
        public static bool EqualsTo(this Vector3 v1, Vector3 v2)
        {
            return Equals(v1, v2, 0.001f);
        }
        public static Vector3 ToVector(this Quaternion quat)
        {
            // Quaternion components are used in the order X, Y, Z, W in place of W, X, Y, Z.
            double sqx = quat.X * quat.X;
            double sqy = quat.Y * quat.Y;
            double sqz = quat.Z * quat.Z;
            return new Vector3()
            {
                X = (float)Math.Atan2(2f * (quat.Z * quat.Y + quat.X * quat.W), 1 - 2 * (sqx + sqy)), // bank
                Y = (float)Math.Asin(-2f * (quat.X * quat.Z - quat.Y * quat.W)),        // pitch
                Z = (float)Math.Atan2(2f * (quat.X * quat.Y + quat.Z * quat.W), 1 - 2 * (sqy + sqz)) // head
            };
        }
        /// <summary>
        /// Decompose also yields translation and scale, but only the rotation is returned.
        /// </summary>
        public static Quaternion DecomposeMatRot(this Matrix inMat )
        {
            Vector3 trans, scale;
            Quaternion rot;            
            inMat.Decompose(out trans, out rot, out scale);
            return rot;
        }
        /// <summary>
        /// Reads X as yaw, Y as pitch and Z as roll.
        /// </summary>
        public static Matrix CreateFromYawPitchRoll(Vector3 YPR)
        {
            return Matrix.CreateFromYawPitchRoll(YPR.X, YPR.Y, YPR.Z);
        }

        public static float ToDegree(this float radian)
        {
            // For example, 3.14159 radians gives about 180 degrees.
            return (float)((radian * 180f) / Math.PI);
        }
        public static float ToRadian(this float degree)
        {
            return (float)((degree / 180f) * Math.PI);
        }
      
    }
}
