/*
 * Holds one animation key as translation, rotation and scale vectors, and renders a single channel
 * of it as a text entry "time, value, suffix" that NodeXYZ writes into a Key list.
 */
using System.Globalization;
using Microsoft.Xna.Framework;

namespace FBX
{
    public class KeyframeNode
    {
        private long _time;
        private Vector3 _translation;
        private Vector3 _rotation;
        private Vector3 _scale;
        private readonly string _attr;

        public KeyframeNode(int time, Vector3 t, Vector3 r, Vector3 s, string attr = "U, a, n")
        {
            // An int times the long constant is computed in long arithmetic, so large frame
            // numbers do not overflow int.
            _time = 3079077200L * time;
            _translation = t;
            _rotation = r;
            _scale = s;
            _attr = attr;
        }
        public string ToString(char co, char os)
        {
            return _time.ToString(CultureInfo.InvariantCulture) + ", " +
                    GetValue(co, os).ToString(CultureInfo.InvariantCulture) + ", " + _attr;
        }

        public Vector3 GetRotation()
        {
            return _rotation;
        }

        public double GetValue(char co, char os)
        {
            double value = 0;
            if (co == 'T')
            {
                if (os == 'X') value = _translation.X;
                else if (os == 'Y') value = _translation.Y;
                else if (os == 'Z') value = _translation.Z;
            }
            else if (co == 'R')
            {
                // Rotation components are multiplied by 180/π, so 1.5708 gives about 90;
                // translation and scale pass through unchanged.
                if (os == 'X') value = _rotation.X*180/System.Math.PI;
                else if (os == 'Y') value = _rotation.Y*180/System.Math.PI;
                else if (os == 'Z') value = _rotation.Z*180/System.Math.PI;
            }
            else if (co == 'S')
            {
                if (os == 'X') value = _scale.X;
                else if (os == 'Y') value = _scale.Y;
                else if (os == 'Z') value = _scale.Z;
            }
            // Any letter other than T, R, S or X, Y, Z leaves the result at 0.
            return value;
        }
    }
}
