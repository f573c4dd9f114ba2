/*
 * Converts a PolyShape to and from a triangle mesh in an FBX file using the FBX Reader and Writer.
 * Save loads a template file, replaces its geometry vertex and index lists, and writes the result
 * to savePath. Open reads openPath and rebuilds the shape from the same lists. Both follow the FBX
 * convention that the last index of each polygon is stored as its bitwise complement, -(index)-1.
 */
using System.Collections.Generic;
using FBX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rotplucs
{
    static class FileIO
    {
        public static string templatePath = "Content\\box.fbx";
        public static string savePath = "sculpture.fbx";
        public static string openPath = "Content\\sphere.fbx";

        public static void Save(PolyShape ps)
        {
            // The template supplies the rest of the file structure; only the geometry lists are
            // replaced below.
            Reader reader = new Reader(templatePath);
            reader.Open();


            List<VertexPositionNormalTexture> vertices = ps.GetAllVertices();
            List<ushort> indices = ps.GetAllIndices();


            List<StringNode> vertLista = new List<StringNode>();
            List<StringNode> indicLista = new List<StringNode>();

            // Maps each vertex index to its 1-based position in the output list, with 0 meaning
            // not yet written. Vertices no index refers to are never written. Example: indices
            // 5,2,5 give ischecked[5]=1 and ischecked[2]=2.
            int[] ischecked = new int[vertices.Count];
            int n = 1;

            for (int i = 0; i < indices.Count; i ++)
            {
                ushort wewn = indices[i];
                if(ischecked[wewn] == 0)
                {
                    ischecked[wewn] = n;
                    n++;
                    VertexPositionNormalTexture vertex = vertices[wewn];
                    vertLista.Add(new StringNode(vertex.Position.X));
                    vertLista.Add(new StringNode(vertex.Position.Y));
                    vertLista.Add(new StringNode(vertex.Position.Z));
                }
            }

            // Each triangle is written in reverse order. The last value is negated without
            // subtracting 1, which equals -(pos)-1 for the 0-based position. For example,
            // ischecked 3 is written as -3, which stands for index 2.
            for (int i = 0; i < indices.Count; i += 3)
            {
                indicLista.Add(new StringNode(ischecked[indices[i + 2]]-1));
                indicLista.Add(new StringNode(ischecked[indices[i + 1]]-1));
                indicLista.Add(new StringNode(-ischecked[indices[i]]));
            }

                reader.Objects.Geometry.Vertices.Ilosc = vertLista.Count;
                reader.Objects.Geometry.Vertices.Lista = vertLista;
                reader.Objects.Geometry.Indices.Ilosc = indicLista.Count;
                reader.Objects.Geometry.Indices.Lista = indicLista;


            Writer writer = new Writer(reader.Nodes);

            writer.Save(savePath);
        }

        public static void Open(PolyShape ps)
        {
            Reader reader = new Reader(openPath);
            reader.Open();

            List<StringNode> vertLista = reader.Objects.Geometry.Vertices.Lista;
            List<StringNode> indicLista = reader.Objects.Geometry.Indices.Lista;

            ps.Clear();


            // Vertices are stored as flat x, y, z triples.
            for(int i = 0; i < vertLista.Count; i+=3)
            {
                ps.AddVertex(new Vector3( vertLista[i].ToFloat(), vertLista[i+1].ToFloat(), vertLista[i+2].ToFloat()));
            }
            

            for (int i = 0; i < indicLista.Count; i+=3)
            {
                // Undoes Save's reversed order. The complemented value decodes as -(-3)-1 = 2.
                // This loop assumes every polygon has exactly three indices.
                ps.AddIndices(-indicLista[i + 2].ToInt() - 1);
                ps.AddIndices(indicLista[i + 1].ToInt());
                ps.AddIndices(indicLista[i].ToInt());
                ps.AddPolygons(ps.GetNewPolygon());
            }


        }




    }
}
