// Stand-in for the XNA 4.0 framework (renderer and game loop not rebuilt): math types, handed on to System.Numerics.
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;
        public Vector2(float x, float y) { X = x; Y = y; }
        public static Vector2 Zero => default;
    }

    /// <summary>
    /// Exactly three floats X, Y, Z: native code fills it by reference.
    /// </summary>
    public struct Vector3
    {
        public float X, Y, Z;
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 V => new N.Vector3(X, Y, Z);

        public static Vector3 Zero => default;
        public static Vector3 Up => new Vector3(0, 1, 0);
        public static Vector3 Forward => new Vector3(0, 0, -1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.X, -a.Y, -a.Z);
        public static Vector3 operator *(Vector3 a, float s) => new Vector3(a.X * s, a.Y * s, a.Z * s);
        public static Vector3 operator *(float s, Vector3 a) => a * s;
        public static Vector3 operator /(Vector3 a, float s) => new Vector3(a.X / s, a.Y / s, a.Z / s);
        public static bool operator ==(Vector3 a, Vector3 b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => V.GetHashCode();
        public override string ToString() => $"{{X:{X} Y:{Y} Z:{Z}}}";

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(N.Vector3.Cross(a.V, b.V));
        public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a.V, b.V);
        public static Vector3 Normalize(Vector3 v) => v / v.Length();
        public void Normalize() => this = Normalize(this);
        public float Length() => V.Length();
        public static Vector3 Transform(Vector3 v, Matrix m) => new Vector3(N.Vector3.Transform(v.V, m.M));
    }

    public struct Quaternion
    {
        public float X, Y, Z, W;
        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    /// <summary>
    /// Row vectors as in XNA: v * M, and A * B applies A first.
    /// </summary>
    public struct Matrix
    {
        /// <summary>
        /// Unlike the XNA Matrix, which has public fields M11 to M44 and an == operator, this one
        /// keeps a single internal field and no equality operator, so Assert.Equal compares
        /// matrices through the default struct Equals.
        /// </summary>
        internal N.Matrix4x4 M;
        Matrix(N.Matrix4x4 m) { M = m; }

        public static Matrix Identity => new Matrix(N.Matrix4x4.Identity);
        public static Matrix operator *(Matrix a, Matrix b) => new Matrix(a.M * b.M);
        public static Matrix CreateLookAt(Vector3 pos, Vector3 target, Vector3 up) => new Matrix(N.Matrix4x4.CreateLookAt(pos.V, target.V, up.V));
        public static Matrix CreatePerspectiveFieldOfView(float fov, float aspect, float near, float far) => new Matrix(N.Matrix4x4.CreatePerspectiveFieldOfView(fov, aspect, near, far));
        public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll) => new Matrix(N.Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
        public static Matrix Invert(Matrix m)
        {
            N.Matrix4x4.Invert(m.M, out var r);
            return new Matrix(r);
        }
        public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            bool ok = N.Matrix4x4.Decompose(M, out var s, out var q, out var t);
            scale = new Vector3(s);
            rotation = new Quaternion(q.X, q.Y, q.Z, q.W);
            translation = new Vector3(t);
            return ok;
        }
    }

    public static class MathHelper
    {
        public const float Pi = (float)System.Math.PI;
        public const float PiOver4 = Pi / 4;
    }

    public struct Point
    {
        public int X, Y;
        public Point(int x, int y) { X = x; Y = y; }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;
        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }

    public struct Color
    {
        public byte R, G, B, A;
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { R = C(r); G = C(g); B = C(b); A = C(a); }
        static byte C(int v) => (byte)System.Math.Min(255, System.Math.Max(0, v));
        internal System.Drawing.Color D => System.Drawing.Color.FromArgb(A, R, G, B);

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color DimGray => new Color(105, 105, 105);
    }
}
