/*
 * Collects a stroke of 3D points and draws it as one connected line strip. Load must supply the
 * graphics device before Draw, and NewLine must run before AddPoint or Count, because it creates
 * the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rotplucs
{
    public static class LineMove
    {
        static List<VertexPositionNormalTexture> punkty;
        static List<short> indexy;

        static GraphicsDevice _gd;

        public static void Load(GraphicsDevice gd)
        {
            _gd = gd;
        }



        public static void NewLine()
        {
            punkty = new List<VertexPositionNormalTexture>();
            indexy = new List<short>();

        }
        public static void AddPoint(Vector3 pos)
        {

            // Each index equals its vertex position, so the indices run 0, 1, 2 and so on in the
            // order the points were added.
            indexy.Add((short)punkty.Count);
            punkty.Add(new VertexPositionNormalTexture(pos, Vector3.Zero, Vector2.Zero));
        }
        public static int Count
        {
            get { return punkty.Count; }

        }

        public static void Draw(Matrix world, Matrix view, Matrix projection)
        {
            if (punkty != null && punkty.Count > 1)
            {
                // A strip through n points has n − 1 segments, which is why nothing is drawn until
                // there are two points.
                _gd.DrawUserIndexedPrimitives(PrimitiveType.LineStrip,punkty.ToArray(),0, punkty.Count, indexy.ToArray(), 0,indexy.Count-1);
            }
        }
    }
}
