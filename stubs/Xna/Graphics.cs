// Stand-in for the XNA 4.0 framework (renderer and game loop not rebuilt): each frame is drawn with System.Drawing
// into a bitmap of the back-buffer size, triangles as their edges, no shading and no depth test.
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SD = System.Drawing;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum PrimitiveType { TriangleList, LineList, LineStrip }
    public enum BufferUsage { None, WriteOnly }
    public enum IndexElementSize { SixteenBits, ThirtyTwoBits }
    public enum SpriteEffects { None }

    public class BlendState { public static readonly BlendState Opaque = new BlendState(); }
    public class DepthStencilState { public static readonly DepthStencilState Default = new DepthStencilState(); }

    public class PresentationParameters
    {
        public IntPtr DeviceWindowHandle { get; set; }
        public int BackBufferWidth { get; set; } = 800;
        public int BackBufferHeight { get; set; } = 480;
    }

    public class DisplayMode
    {
        public int Width => Screen.PrimaryScreen.Bounds.Width;
        public int Height => Screen.PrimaryScreen.Bounds.Height;
        public float AspectRatio => (float)Width / Height;
    }

    public struct Viewport
    {
        public int Width, Height;
        public float AspectRatio => (float)Width / Height;
    }

    public class GraphicsDevice
    {
        SD.Bitmap _bmp;
        SD.Graphics _g;
        VertexBuffer _vb;
        public PresentationParameters PresentationParameters { get; }
        public DisplayMode DisplayMode { get; } = new DisplayMode();
        public Viewport Viewport => new Viewport { Width = PresentationParameters.BackBufferWidth, Height = PresentationParameters.BackBufferHeight };
        public BlendState BlendState { get; set; } = BlendState.Opaque;
        public DepthStencilState DepthStencilState { get; set; } = DepthStencilState.Default;
        public IndexBuffer Indices { get; set; }

        internal GraphicsDevice(PresentationParameters pp) { PresentationParameters = pp; }

        /// <summary>
        /// The back buffer, made again when its size changes.
        /// </summary>
        internal SD.Graphics G
        {
            get
            {
                var v = Viewport;
                if (_bmp == null || _bmp.Width != v.Width || _bmp.Height != v.Height)
                {
                    _g?.Dispose();
                    _bmp?.Dispose();
                    _bmp = new SD.Bitmap(v.Width, v.Height);
                    _g = SD.Graphics.FromImage(_bmp);
                }
                return _g;
            }
        }

        public void Clear(Color color) => G.Clear(color.D);
        public void SetVertexBuffer(VertexBuffer vertexBuffer) => _vb = vertexBuffer;

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
            => Edges(primitiveType, _vb.Data, baseVertex, Indices.Data, startIndex, primitiveCount);

        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, short[] indexData, int indexOffset, int primitiveCount) where T : struct
            => Edges(primitiveType, vertexData, vertexOffset, indexData, indexOffset, primitiveCount);

        /// <summary>
        /// Projects with the Matrix parameter of the last applied effect; a segment with an end
        /// behind the eye (w &lt;= 0) is skipped.
        /// </summary>
        void Edges(PrimitiveType type, Array vertices, int baseVertex, Array indices, int start, int count)
        {
            // Only VertexPositionNormalTexture vertices are drawn here; XNA draws any vertex type
            // through the effect's vertex shader.
            if (!(vertices is VertexPositionNormalTexture[] v) || Effect.Applied == null) return;
            // The first Matrix parameter of the applied effect is taken as the whole transform;
            // XNA runs the effect's shader code, whatever its parameters are named or hold.
            var m = Effect.Applied.Parameters.Select(p => p.Value).OfType<Matrix>().FirstOrDefault().M;
            var vp = Viewport;
            var g = G;
            SD.PointF? P(int k)
            {
                int i = indices is short[] s ? (ushort)s[start + k] : Convert.ToInt32(indices.GetValue(start + k));
                var c = System.Numerics.Vector4.Transform(new System.Numerics.Vector4(v[baseVertex + i].Position.V, 1), m);
                return c.W <= 0 ? (SD.PointF?)null : new SD.PointF((c.X / c.W + 1) * vp.Width / 2, (1 - c.Y / c.W) * vp.Height / 2);
            }
            void Line(int a, int b)
            {
                SD.PointF? p = P(a), q = P(b);
                if (p != null && q != null) g.DrawLine(SD.Pens.White, p.Value, q.Value);
            }
            for (int k = 0; k < count; k++)
            {
                if (type == PrimitiveType.TriangleList) { Line(3 * k, 3 * k + 1); Line(3 * k + 1, 3 * k + 2); Line(3 * k + 2, 3 * k); }
                else if (type == PrimitiveType.LineList) Line(2 * k, 2 * k + 1);
                else Line(k, k + 1);
            }
        }

        /// <summary>
        /// Shows the frame scaled to the client area of the control at DeviceWindowHandle.
        /// </summary>
        public void Present()
        {
            var c = Control.FromHandle(PresentationParameters.DeviceWindowHandle);
            if (c == null || c.IsDisposed || _bmp == null) return;
            using (var g = c.CreateGraphics()) g.DrawImage(_bmp, c.ClientRectangle);
        }
    }

    public abstract class GraphicsResource : IDisposable
    {
        internal Array Data;
        public GraphicsDevice GraphicsDevice { get; protected set; }
        /// <summary>
        /// Data of any length is stored as given, unlike XNA, which checks the length against the
        /// resource's size and throws on a mismatch.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct => Data = (T[])data.Clone();
        public void Dispose() => Data = null;
    }

    public class VertexDeclaration { }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position, Normal;
        public Vector2 TextureCoordinate;
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration();
        public VertexPositionNormalTexture(Vector3 position, Vector3 normal, Vector2 textureCoordinate)
        {
            Position = position;
            Normal = normal;
            TextureCoordinate = textureCoordinate;
        }
    }

    public class VertexBuffer : GraphicsResource
    {
        /// <summary>
        /// The vertex count and usage are ignored, so the buffer holds whatever SetData gets last;
        /// in XNA the count fixes the buffer's size.
        /// </summary>
        public VertexBuffer(GraphicsDevice graphicsDevice, VertexDeclaration vertexDeclaration, int vertexCount, BufferUsage usage)
        {
            GraphicsDevice = graphicsDevice;
        }
    }

    public class IndexBuffer : GraphicsResource
    {
        public IndexBuffer(GraphicsDevice graphicsDevice, IndexElementSize indexElementSize, int indexCount, BufferUsage usage)
        {
            GraphicsDevice = graphicsDevice;
        }
    }

    public class Texture2D : GraphicsResource
    {
        SD.Bitmap _bmp;
        Array _from;
        public int Width { get; }
        public int Height { get; }

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            GraphicsDevice = graphicsDevice;
            Width = width;
            Height = height;
        }

        public static Texture2D FromStream(GraphicsDevice graphicsDevice, Stream stream)
        {
            var b = new SD.Bitmap(SD.Image.FromStream(stream));
            return new Texture2D(graphicsDevice, b.Width, b.Height) { _bmp = b };
        }

        /// <summary>
        /// The bitmap drawn, made from the Color data when that changed.
        /// </summary>
        internal SD.Bitmap Bitmap
        {
            get
            {
                if (Data is Color[] c && c != _from)
                {
                    _from = c;
                    _bmp = new SD.Bitmap(Width, Height, PixelFormat.Format32bppArgb);
                    var d = _bmp.LockBits(new SD.Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    Marshal.Copy(c.Select(x => x.D.ToArgb()).ToArray(), 0, d.Scan0, Math.Min(c.Length, Width * Height));
                    _bmp.UnlockBits(d);
                }
                return _bmp;
            }
        }
    }

    public class EffectParameter
    {
        internal object Value;
        public string Name { get; }
        internal EffectParameter(string name) { Name = name; }
        public void SetValue(Matrix value) => Value = value;
        public void SetValue(Vector3 value) => Value = value;
        public void SetValue(Texture2D value) => Value = value;
    }

    public class EffectParameterCollection : List<EffectParameter>
    {
        /// <summary>
        /// Null for a name the effect file does not declare.
        /// </summary>
        public EffectParameter this[string name] => Find(p => p.Name == name);
    }

    public class EffectPass
    {
        readonly Effect _effect;
        public string Name { get; }
        internal EffectPass(Effect effect, string name) { _effect = effect; Name = name; }
        /// <summary>
        /// Makes the effect the one used for drawing.
        /// </summary>
        public void Apply() => Effect.Applied = _effect;
    }

    public class EffectTechnique
    {
        public List<EffectPass> Passes { get; } = new List<EffectPass>();
    }

    public class Effect : GraphicsResource
    {
        internal static Effect Applied;
        public EffectParameterCollection Parameters { get; } = new EffectParameterCollection();
        public EffectTechnique CurrentTechnique { get; set; } = new EffectTechnique();

        /// <summary>
        /// effectCode is the .fx source; parameters are the uniforms it declares at top level, outside any braces.
        /// </summary>
        public Effect(GraphicsDevice graphicsDevice, byte[] effectCode)
        {
            GraphicsDevice = graphicsDevice;
            string fx = Regex.Replace(Encoding.UTF8.GetString(effectCode), @"//.*|/\*[\s\S]*?\*/|^\s*#.*", "", RegexOptions.Multiline);
            var top = new StringBuilder();
            int depth = 0;
            foreach (char c in fx)
            {
                if (c == '{' && depth++ == 0) top.Append(';');
                else if (c == '}') depth--;
                else if (depth == 0) top.Append(c);
            }
            foreach (var s in top.ToString().Split(';'))
            {
                var w = s.Split('=', ':', '<')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length > 1 && !s.Contains("(") && !Regex.IsMatch(w[0], "^(struct|technique|static|const|typedef)"))
                    Parameters.Add(new EffectParameter(w.Last().Split('[')[0]));
            }
            foreach (Match p in Regex.Matches(fx, @"\bpass\s+(\w+)"))
                CurrentTechnique.Passes.Add(new EffectPass(this, p.Groups[1].Value));
            if (CurrentTechnique.Passes.Count == 0) CurrentTechnique.Passes.Add(new EffectPass(this, "P0"));
        }
    }

    public class SpriteFont
    {
        internal readonly SD.Font Font;

        /// <summary>
        /// Size in points as in the .spritefont file; any monospace font stands in for a missing one.
        /// </summary>
        internal SpriteFont(string fontName, float size)
        {
            Font = new SD.Font(fontName, size * 4 / 3, SD.GraphicsUnit.Pixel);
            if (!Font.Name.Equals(fontName, StringComparison.OrdinalIgnoreCase))
                Font = new SD.Font(SD.FontFamily.GenericMonospace, size * 4 / 3, SD.GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Draws straight away on the back buffer; Begin and End only bracket the calls.
    /// </summary>
    public class SpriteBatch : GraphicsResource
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) { GraphicsDevice = graphicsDevice; }
        /// <summary>
        /// Nothing is queued, so sprites land on the back buffer in call order, whatever Begin's
        /// sort mode would be in XNA.
        /// </summary>
        public void Begin() { }
        public void End() { }

        public void Draw(Texture2D texture, Vector2 position, Color color)
            => Draw(texture, position, null, color, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            var b = texture.Bitmap;
            if (b == null) return;
            var g = GraphicsDevice.G;
            var saved = g.Save();
            g.TranslateTransform(position.X, position.Y);
            g.RotateTransform(rotation * 180 / MathHelper.Pi);
            g.ScaleTransform(scale, scale);
            var r = sourceRectangle ?? new Rectangle(0, 0, b.Width, b.Height);
            using (var tint = new ImageAttributes())
            {
                tint.SetColorMatrix(new ColorMatrix { Matrix00 = color.R / 255f, Matrix11 = color.G / 255f, Matrix22 = color.B / 255f, Matrix33 = color.A / 255f });
                g.DrawImage(b, new SD.Rectangle((int)-origin.X, (int)-origin.Y, r.Width, r.Height), r.X, r.Y, r.Width, r.Height, SD.GraphicsUnit.Pixel, tint);
            }
            g.Restore(saved);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            using (var brush = new SD.SolidBrush(color.D))
                GraphicsDevice.G.DrawString(text, spriteFont.Font, brush, position.X, position.Y);
        }
    }
}
