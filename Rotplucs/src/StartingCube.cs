/*
 * Describes the initial box as raw geometry: eight corners around a stored centre, twelve
 * triangles by index, a twelve-entry polygon list, and the face diagonals to treat as invisible.
 * SetPosAndSize must be called before CreateVertexBuffer, which reads the stored values.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Rotplucs
{
    public static class StartingCube
    {
        static Vector3 _pos, _size;
        private static int polygonCount = 6;
        internal static void SetPosAndSize(Vector3 pos, Vector3 size)
        {
            _pos = pos;
            _size = size;
        }

        public static VertexPositionNormalTexture[] CreateVertexBuffer()
        {
            // Size components are applied to swapped axes: X uses _size.Z, Y uses _size.X and Z
            // uses _size.Y, so pos 0 and size (1,2,3) put corner 0 at (-3,-1,-2).
            VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[8];
            vertices[0].Position = _pos + new Vector3(-_size.Z, -_size.X, -_size.Y);
            vertices[1].Position = _pos + new Vector3(-_size.Z, -_size.X, _size.Y);
            vertices[2].Position = _pos + new Vector3(_size.Z, -_size.X, _size.Y);
            vertices[3].Position = _pos + new Vector3(_size.Z, -_size.X, -_size.Y);
            vertices[4].Position = _pos + new Vector3(-_size.Z, _size.X, -_size.Y);
            vertices[5].Position = _pos + new Vector3(-_size.Z, _size.X, _size.Y);
            vertices[6].Position = _pos + new Vector3(_size.Z, _size.X, _size.Y);
            vertices[7].Position = _pos + new Vector3(_size.Z, _size.X, -_size.Y);
            return vertices;
        }

        public static ushort[] CreateIndexBuffer()
        {
            // Two triangles per face and six faces give 36 indices in all.
            ushort[] indices =
            {
                0, 2, 3, 2, 0, 1,
                7, 5, 4, 5, 7, 6,
                4, 1, 0, 1, 4, 5,
                6, 3, 2, 3, 6, 7,
                6, 2, 1, 1, 5, 6,
                3, 4, 0, 3, 7, 4
            };
            return indices;
        }

        public static int[] CreateCubePolygonList()
        {
            int[] polyList =
            {
                1,1,
                2,2,
                3,3,
                4,4,
                5,5,
                6,6
            };

            return polyList;
        }
        public static List<Krawedz> DodajInvisible()
        {
            // Each edge is the diagonal shared by the two triangles of one face in the index
            // buffer, e.g. 0-2 for triangles 0,2,3 and 2,0,1.
            return new List<Krawedz> {
               new Krawedz(0, 2),
               new Krawedz(5, 7),
               new Krawedz(1, 4),
               new Krawedz(3, 6),
               new Krawedz(1, 6),
               new Krawedz(3,4)
            };
                
        }

        internal static int GetPolygonCount()
        {
            return polygonCount;
        }
    }
}
