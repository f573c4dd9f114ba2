/*
 * Geometry node giving typed access to its vertex and polygon-index lists; each property returns
 * null when that child is missing.
 */
namespace FBX
{
    public class NodeGeometry : FBXNode
    {
        public NodeGeometry(string token)
            : base(token)
        { }

        public NodeLista Vertices
        {
            get { return (NodeLista)Childs.Find(a => a.Name == "Vertices"); }
        }

        public NodeLista Indices
        {
            get { return (NodeLista)Childs.Find(a => a.Name == "PolygonVertexIndex"); }
        }
    }
}
